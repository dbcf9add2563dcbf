/*
 * Turns a pipe-delimited list of copy jobs into generated text by filling one of four text
 * templates per row. The constructor loads all four template files from the application's base
 * directory. NormlizeFile then sends each line of the input through NormalizeRow and joins the
 * results, one per line. NormalizeRow picks a template by the NZ or SQL prefix of the source and
 * destination connection fields, then substitutes the row's four values into it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
namespace FileGenerator
{
    public class BIMLFileGenerator
    {
        /// <summary>
        /// Plain concatenation with the template paths below works only because the base directory
        /// normally ends with a directory separator.
        /// </summary>
        private string _workingspace = AppDomain.CurrentDomain.BaseDirectory;
        private string templateNZtoNZ = string.Empty;
        private string templateNZtoSql = string.Empty;
        private string templateSqltoNZ = string.Empty;
        private string templateSqltoSql = string.Empty;
        /// <summary>
        /// Reads all four templates up front, so a missing template file throws here, before any
        /// row is processed.
        /// </summary>
        public BIMLFileGenerator()
        {
            templateNZtoNZ = File.ReadAllText(_workingspace + "CodeTemplates/TemplateNZtoNZ.txt");
            templateNZtoSql = File.ReadAllText(_workingspace + "CodeTemplates/TemplateNZtoSql.txt");
            templateSqltoNZ = File.ReadAllText(_workingspace + "CodeTemplates/TemplateSqltoNZ.txt");
            templateSqltoSql = File.ReadAllText(_workingspace + "CodeTemplates/TemplateSqltoSql.txt");

        }
        /// <summary>
        /// Appends a line break after every row, including rows that produce an empty string, so
        /// the output has exactly one line per input line.
        /// </summary>
        public string NormlizeFile(string filePath,char [] splitor=null)
        {
            StringBuilder result = new StringBuilder();
            File.ReadAllLines(filePath).ToList().ForEach(p =>
            {
                result.Append(NormalizeRow(p, splitor)).Append(Environment.NewLine);
            });
            return result.ToString();
        }
        public string NormalizeRow(string sample,char [] splitor=null)
        {
            // With no separator given, the row is split on '|'; for example "NZ_A|t1|SQL_B|t2"
            // gives four fields.
            var arrayInfo = sample.Split(splitor??new char[] { '|' });
            // Rows with fewer than four fields yield an empty string, and any fields after the
            // fourth are ignored.
            if (arrayInfo.Length < 4) return string.Empty;
            StringBuilder template = new StringBuilder();
            // The NZ and SQL prefix checks are case-sensitive and cannot both match one field, so
            // at most one template is appended; if neither prefix matches, the builder stays empty
            // and the method returns an empty string.
            if (arrayInfo[0].StartsWith("NZ") &&
              arrayInfo[2].StartsWith("NZ"))
            {
                template.Append(this.templateNZtoNZ);
            }
            if (arrayInfo[0].StartsWith("NZ") &&
               arrayInfo[2].StartsWith("SQL"))
            {
                template.Append(this.templateNZtoSql);
            }
            if (arrayInfo[0].StartsWith("SQL") &&
                arrayInfo[2].StartsWith("NZ"))
            {
                template.Append(this.templateSqltoNZ);
            }
            if (arrayInfo[0].StartsWith("SQL") &&
                arrayInfo[2].StartsWith("SQL"))
            {
                template.Append(this.templateSqltoSql);
            }
            // For "NZ_A|t1|SQL_B|t2", the NZ-to-SQL template gets @srcconn=NZ_A, @srctablename=t1,
            // @destconn=SQL_B and @desttablename=t2.
            return template.Replace("@srcconn", arrayInfo[0])
                       .Replace("@srctablename", arrayInfo[1])
                       .Replace("@destconn", arrayInfo[2])
                       .Replace("@desttablename", arrayInfo[3]).ToString();
        }
    }
}
