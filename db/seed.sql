-- Seed: one administrator (user name admin, password Admin@123) and the lookup lists the combos show.
INSERT INTO role (role_name, description, active, is_manager) VALUES ('Administrator', 'Manages the CRM', true, true);

INSERT INTO users (user_name, user_hash, name, sur_name, primary_email, is_admin, is_super_user, active, deleted, role_id, date_entered, date_modified, pwd_last_changed)
VALUES ('admin', 'mW4g3ZXSWsxC6tCT2QREIymrqNIZHY9C8Kp2sQchJWxOdm9eH2FJprDM1aCexSiJMG2EaSB1RT/jqtrTPGZlTdzRr3KT4zJXEYfybez1ZuI+8XTfKnpRQAYAe8UzlqyHmzOMJb+mUxpffQYsXiGs3/XVSKOrvJ8IXRepWVbR0zs=', 'Admin', 'CRM', 'admin@crm.example', true, true, true, false, 1, now(), now(), now());

INSERT INTO organization_type (name) VALUES ('Customer'), ('Partner'), ('Supplier'), ('Competitor');
INSERT INTO organization_rating (name) VALUES ('Hot'), ('Warm'), ('Cold');
INSERT INTO organization_industry (name) VALUES ('Retail'), ('Manufacturing'), ('Healthcare'), ('Technology'), ('Finance');
INSERT INTO salutation (name) VALUES ('Mr.'), ('Ms.'), ('Mrs.'), ('Dr.');
INSERT INTO lead_source (name) VALUES ('Cold Call'), ('Web Site'), ('Referral'), ('Trade Show');
-- Status 1 opens the sales steps on the contact pages.
INSERT INTO contact_status (name) VALUES ('Contacted, work in progress'), ('Not contacted'), ('Closed');
INSERT INTO invoice_status (name) VALUES ('Created'), ('Approved'), ('Sent'), ('Paid'), ('Cancelled');
INSERT INTO quote_stage (name) VALUES ('Created'), ('Delivered'), ('Reviewed'), ('Accepted'), ('Rejected');
INSERT INTO product_usage_unit (name) VALUES ('Box'), ('Piece'), ('Kg'), ('Hour');
