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
    product_id bigint NOT NULL REFERENCES product(id),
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

-- views: products, quotes, invoices
-- Owner and contact names read as the pages show a user: surname, then name.
CREATE VIEW product_detail AS
SELECT p.id, p.product_name, p.serial_no, p.description, p.unit_price, p.gst_percent, p.balance, p.image,
       p.assign_to AS assign_to_id, NULLIF(trim(concat(u.sur_name, ' ', u.name)), '') AS assign_to_name, p.date_entered
FROM product p
LEFT JOIN users u ON u.id = p.assign_to;

CREATE VIEW quote_detail AS
SELECT q.id AS quoteid, q.subject, q.quote_stage_id, s.name AS quote_stage_name, q.valid_until,
       q.contact_id, NULLIF(trim(concat(c.sur_name, ' ', c.name)), '') AS contact_name,
       q.organization_id AS orgid, o.organization_name, q.item_id, i.total_price,
       q.office_address, q.office_po_box, q.office_city, q.office_state, q.office_postal_code, q.office_country,
       q.home_address, q.home_po_box, q.home_city, q.home_state, q.home_postal_code, q.home_country,
       q.assigned_to AS assign_to_id, NULLIF(trim(concat(u.sur_name, ' ', u.name)), '') AS assign_to_name, q.date_entered
FROM quote q
LEFT JOIN quote_stage s ON s.id = q.quote_stage_id
LEFT JOIN contact c ON c.id = q.contact_id
LEFT JOIN organization o ON o.id = q.organization_id
LEFT JOIN item i ON i.id = q.item_id
LEFT JOIN users u ON u.id = q.assigned_to;

CREATE VIEW invoice_detail AS
SELECT v.id AS invoiceid, v.invoice_number, v.customer_no, v.purchase_order, v.invoice_date, v.due_date,
       v.sales_commission, v.status_id, s.name AS status_name,
       v.contact_id, NULLIF(trim(concat(c.sur_name, ' ', c.name)), '') AS contact_name, c.phone_mobile,
       v.organization_id AS orgid, o.organization_name, v.item_id, i.total_price,
       v.office_address, v.office_po_box, v.office_city, v.office_state, v.office_postal_code, v.office_country,
       v.home_address, v.home_po_box, v.home_city, v.home_state, v.home_postal_code, v.home_country,
       v.assigned_to AS assign_to_id, NULLIF(trim(concat(u.sur_name, ' ', u.name)), '') AS assign_to_name, v.date_entered
FROM invoice v
LEFT JOIN invoice_status s ON s.id = v.status_id
LEFT JOIN contact c ON c.id = v.contact_id
LEFT JOIN organization o ON o.id = v.organization_id
LEFT JOIN item i ON i.id = v.item_id
LEFT JOIN users u ON u.id = v.assigned_to;

-- A line of a quote or an invoice with its product; UNIT_PRICE and GST fall back to the product's
-- (quote lines store neither); BALANCE is the product's current stock.
CREATE VIEW item_details AS
SELECT d.id AS item_detail_id, d.item_id, d.product_id, p.product_name, p.description, p.image,
       COALESCE(d.gst, p.gst_percent) AS gst_percent, uu.name AS usage_unit_name, p.balance,
       COALESCE(d.unit_price, p.unit_price) AS unit_price, d.quantity, d.discount_percent, d.discount_price, d.price
FROM item_detail d
JOIN product p ON p.id = d.product_id
LEFT JOIN product_usage_unit uu ON uu.id = p.usage_unit_id;

-- views: users, companies, contacts
CREATE VIEW user_detail AS
SELECT u.*, u.id AS userid, r.role_name
FROM users u
LEFT JOIN role r ON r.id = u.role_id;

CREATE VIEW organization_detail AS
SELECT o.*, o.assign_to AS assign_to_id
FROM organization o;

-- A contact with its company, owner and the five sales steps flattened as EditContact reads them.
CREATE VIEW contact_detail AS
SELECT c.*, c.id AS contact_id, NULLIF(trim(concat(c.sur_name, ' ', c.name)), '') AS contact_name,
       c.organization_id AS orgid, o.organization_name,
       c.assigned_user_id AS assign_to_id, NULLIF(trim(concat(u.sur_name, ' ', u.name)), '') AS assign_to_name,
       a.appointment1 AS appointment, a.no_reason AS no_appointment_reason,
       q.quotation_issue, q.is_pending AS quotation_issue_is_pending, q.is_rejected AS quotation_issue_is_rejected,
       q.is_call_back AS quotation_issue_is_call_back, q.is_appointment AS quotation_issue_is_appointment,
       q.rejected_reason AS quotation_issue_rejected_rreason,
       d.deposit_collected, d.amount AS deposit_collected_amount, d.no_reason AS deposit_collected_no_reason,
       d.deposit_invoice_issue, d.no_deposit_invoice_issue_reason,
       p.full_invoice_issue AS process_order_full_invoice_issue, p.is_pending AS process_order_is_pending,
       p.is_completed AS process_order_is_completed, p.pending_date AS process_order_pending_date,
       pc.payment_collection, pc.no_reason AS payment_collection_no_reason
FROM contact c
LEFT JOIN organization o ON o.id = c.organization_id
LEFT JOIN users u ON u.id = c.assigned_user_id
LEFT JOIN appointment a ON a.contact_id = c.id
LEFT JOIN quotation_issues q ON q.contact_id = c.id
LEFT JOIN deposit_collections d ON d.contact_id = c.id
LEFT JOIN process_orders p ON p.contact_id = c.id
LEFT JOIN payment_collections pc ON pc.contact_id = c.id;
