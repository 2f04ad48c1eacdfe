/*
 * Searches, reads, adds, edits and deletes e-mail templates, each call opening its own connection.
 * The write lambdas return 1 for a written row and 0 when the id matched none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CRM.Business.DBConnection;
using CRM.DataAccess.Entities;
using Dapper;

namespace CRM.Business.Services
{
    public static class EmailTemplateService
    {
        public static List<EMAIL_TEMPLATE> GetEmailTemplateByCondition(string name, string subject, string description)
        {
            using (var c = Connection.Open())
            {
                // Null or empty filters are ignored; the others are case-insensitive substring
                // matches. Templates are sorted by name, with id breaking ties between templates
                // of the same name.
                return c.Query<EMAIL_TEMPLATE>("SELECT * FROM email_template WHERE (COALESCE(@name, '') = '' OR template_name ILIKE '%' || @name || '%') "
                    + "AND (COALESCE(@subject, '') = '' OR subject ILIKE '%' || @subject || '%') "
                    + "AND (COALESCE(@description, '') = '' OR description ILIKE '%' || @description || '%') ORDER BY template_name, id",
                    new { name, subject, description }).ToList();
            }
        }

        // Null for an unknown id (the pages pass -1 for "None").
        public static EMAIL_TEMPLATE GetEmailTemplateByID(long id)
        {
            using (var c = Connection.Open())
            {
                return c.QueryFirstOrDefault<EMAIL_TEMPLATE>("SELECT * FROM email_template WHERE id = @id", new { id });
            }
        }

        public static int addNewEmailTemplate(EMAIL_TEMPLATE template)
        {
            return Connection.Run(c =>
            {
                // RETURNING id yields the generated key, which is stored in template.ID for the
                // caller.
                template.ID = c.ExecuteScalar<long>("INSERT INTO email_template (template_name, subject, description, message) "
                    + "VALUES (@TEMPLATE_NAME, @SUBJECT, @DESCRIPTION, @MESSAGE) RETURNING id", template);
                return 1;
            });
        }

        public static int UpdateEmailTemplate(EMAIL_TEMPLATE template)
        {
            return Connection.Run(c =>
            {
                // The row is matched by template.ID; an id with no row gives 0.
                return c.Execute("UPDATE email_template SET template_name = @TEMPLATE_NAME, subject = @SUBJECT, description = @DESCRIPTION, message = @MESSAGE "
                    + "WHERE id = @ID", template) == 1 ? 1 : 0;
            });
        }

        public static int DeleteEmailTemplate(long id)
        {
            return Connection.Run(c =>
            {
                // An unknown id gives 0.
                return c.Execute("DELETE FROM email_template WHERE id = @id", new { id }) == 1 ? 1 : 0;
            });
        }
    }
}
