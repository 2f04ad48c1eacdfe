-- CRM database (PostgreSQL). Column names follow the entity members in CRM.DataAccess.Entities.

CREATE TABLE role (
    id bigserial PRIMARY KEY,
    role_name varchar(100) NOT NULL,
    description text,
    active boolean NOT NULL DEFAULT true,
    is_manager boolean NOT NULL DEFAULT false
);

-- USER is reserved in PostgreSQL: the table is named users.
CREATE TABLE users (
    id bigserial PRIMARY KEY,
    user_name varchar(100) NOT NULL,
    user_hash text,
    name varchar(100),
    sur_name varchar(100),
    title varchar(100),
    department varchar(100),
    phone_home varchar(50),
    phone_mobile varchar(50),
    phone_office varchar(50),
    phone_secondary varchar(50),
    fax varchar(50),
    primary_email varchar(200),
    other_email varchar(200),
    address_street varchar(200),
    address_city varchar(100),
    address_state varchar(100),
    address_country varchar(100),
    address_postalcode varchar(50),
    crm_extension varchar(50),
    image varchar(300),
    is_admin boolean DEFAULT false,
    is_super_user boolean DEFAULT false,
    active boolean DEFAULT true,
    deleted boolean DEFAULT false,
    role_id bigint REFERENCES role(id),
    created_by bigint,
    modified_user_id bigint,
    date_entered timestamp,
    date_modified timestamp,
    pwd_last_changed timestamp
);

CREATE TABLE organization_type (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE organization_rating (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE organization_industry (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE salutation (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE lead_source (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE contact_status (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE invoice_status (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE quote_stage (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);
CREATE TABLE product_usage_unit (id bigserial PRIMARY KEY, name varchar(100) NOT NULL);

CREATE TABLE organization (
    id bigserial PRIMARY KEY,
    organization_name varchar(200) NOT NULL,
    company_website varchar(200),
    company_registration_number varchar(100),
    contact_number varchar(50),
    phone_secondary varchar(50),
    fax varchar(50),
    primary_email varchar(200),
    secondary_email varchar(200),
    employee varchar(50),
    ownership varchar(100),
    ticker_symbol varchar(50),
    member_of_org_id bigint REFERENCES organization(id),
    type_id bigint REFERENCES organization_type(id),
    rating_id bigint REFERENCES organization_rating(id),
    industry_id bigint REFERENCES organization_industry(id),
    office_address varchar(200),
    office_po_box varchar(50),
    office_city varchar(100),
    office_state varchar(100),
    office_postal_code varchar(50),
    office_country varchar(100),
    home_address varchar(200),
    home_po_box varchar(50),
    home_city varchar(100),
    home_state varchar(100),
    home_postal_code varchar(50),
    home_country varchar(100),
    assign_to bigint REFERENCES users(id),
    created_by bigint,
    date_entered timestamp,
    date_modified timestamp
);

CREATE TABLE loyalty (
    id bigserial PRIMARY KEY,
    name varchar(200) NOT NULL,
    description text,
    points_to_award double precision,
    exchange_rate double precision,
    assign_to_id bigint REFERENCES users(id),
    date_created timestamp,
    date_modified timestamp
);

CREATE TABLE contact (
    id bigserial PRIMARY KEY,
    salutation_id bigint REFERENCES salutation(id),
    sur_name varchar(100),
    name varchar(100),
    organization_id bigint REFERENCES organization(id),
    lead_source_id bigint REFERENCES lead_source(id),
    status_id bigint REFERENCES contact_status(id),
    status_note text,
    status_final_step varchar(10),
    designation varchar(100),
    department varchar(100),
    phone_office varchar(50),
    phone_mobile varchar(50),
    phone_home varchar(50),
    phone_secondary varchar(50),
    fax varchar(50),
    primary_email varchar(200),
    date_of_birth timestamp,
    loyalty_id bigint REFERENCES loyalty(id),
    loyalty_starter_id bigint,
    loyalty_name varchar(200),
    points double precision,
    support_start_date timestamp,
    support_end_date timestamp,
    office_street varchar(200),
    office_po_box varchar(50),
    office_city varchar(100),
    office_state varchar(100),
    office_zip varchar(50),
    office_country varchar(100),
    home_street varchar(200),
    home_po_box varchar(50),
    home_city varchar(100),
    home_state varchar(100),
    home_zip varchar(50),
    home_country varchar(100),
    assigned_user_id bigint REFERENCES users(id),
    date_entered timestamp,
    date_modified timestamp
);

-- The sales steps: one row each per contact.
CREATE TABLE appointment (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact(id) ON DELETE CASCADE,
    appointment1 boolean,
    no_reason text
);

CREATE TABLE quotation_issues (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact(id) ON DELETE CASCADE,
    quotation_issue boolean,
    is_pending boolean,
    is_rejected boolean,
    is_call_back boolean,
    is_appointment boolean,
    rejected_reason text
);

CREATE TABLE deposit_collections (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact(id) ON DELETE CASCADE,
    deposit_collected boolean,
    amount double precision,
    no_reason text,
    deposit_invoice_issue boolean,
    no_deposit_invoice_issue_reason text
);

CREATE TABLE process_orders (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact(id) ON DELETE CASCADE,
    full_invoice_issue boolean,
    is_pending boolean,
    is_completed boolean,
    pending_date timestamp
);

CREATE TABLE payment_collections (
    id bigserial PRIMARY KEY,
    contact_id bigint NOT NULL UNIQUE REFERENCES contact(id) ON DELETE CASCADE,
    payment_collection boolean,
    no_reason text,
    is_close_case boolean
);

CREATE TABLE product_manufacturer (
    id bigserial PRIMARY KEY,
    name varchar(200),
    website varchar(200),
    primary_email varchar(200)
);

CREATE TABLE product (
    id bigserial PRIMARY KEY,
    product_name varchar(200) NOT NULL,
    product_active boolean,
    product_category varchar(100),
    serial_no varchar(100),
    description text,
    website varchar(200),
    image varchar(300),
    manufacturer_id bigint REFERENCES product_manufacturer(id),
    usage_unit_id bigint REFERENCES product_usage_unit(id),
    unit_price double precision,
    gst_percent double precision,
    sales_percent double precision,
    service_percent double precision,
    commission_rate double precision,
    balance double precision DEFAULT 0,
    qty_in_stock double precision,
    qty_out_stock double precision DEFAULT 0,
    qty_in_demand double precision,
    reorder_level double precision,
    sales_start_date timestamp,
    sales_end_date timestamp,
    support_start_date timestamp,
    support_expiry_date timestamp,
    assign_to bigint REFERENCES users(id),
    date_entered timestamp,
    date_modified timestamp
);

-- The product lines of a quote or an invoice.
CREATE TABLE item (
    id bigserial PRIMARY KEY,
    total_price double precision,
    date_created timestamp,
    date_modified timestamp
);

CREATE TABLE item_detail (
    id bigserial PRIMARY KEY,
    item_id bigint NOT NULL REFERENCES item(id) ON DELETE CASCADE,
    product_id bigint REFERENCES product(id),
    unit_price double precision,
    quantity double precision,
    gst double precision,
    discount_percent double precision,
    discount_price double precision,
    price double precision
);

CREATE TABLE quote (
    id bigserial PRIMARY KEY,
    subject varchar(200),
    quote_stage_id bigint REFERENCES quote_stage(id),
    valid_until timestamp,
    contact_id bigint REFERENCES contact(id),
    organization_id bigint REFERENCES organization(id),
    item_id bigint REFERENCES item(id),
    office_address varchar(200),
    office_po_box varchar(50),
    office_city varchar(100),
    office_state varchar(100),
    office_postal_code varchar(50),
    office_country varchar(100),
    home_address varchar(200),
    home_po_box varchar(50),
    home_city varchar(100),
    home_state varchar(100),
    home_postal_code varchar(50),
    home_country varchar(100),
    assigned_to bigint REFERENCES users(id),
    date_entered timestamp,
    date_modified timestamp
);

CREATE TABLE invoice (
    id bigserial PRIMARY KEY,
    invoice_number varchar(100),
    customer_no varchar(100),
    purchase_order varchar(100),
    invoice_date timestamp,
    due_date timestamp,
    sales_commission double precision,
    status_id bigint REFERENCES invoice_status(id),
    contact_id bigint REFERENCES contact(id),
    organization_id bigint REFERENCES organization(id),
    item_id bigint REFERENCES item(id),
    office_address varchar(200),
    office_po_box varchar(50),
    office_city varchar(100),
    office_state varchar(100),
    office_postal_code varchar(50),
    office_country varchar(100),
    home_address varchar(200),
    home_po_box varchar(50),
    home_city varchar(100),
    home_state varchar(100),
    home_postal_code varchar(50),
    home_country varchar(100),
    assigned_to bigint REFERENCES users(id),
    date_entered timestamp,
    date_modified timestamp
);

CREATE TABLE email_template (
    id bigserial PRIMARY KEY,
    template_name varchar(200) NOT NULL,
    subject varchar(300),
    description text,
    message text
);
