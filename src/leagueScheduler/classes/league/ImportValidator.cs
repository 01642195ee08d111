/*
 * Checks league import data with XML validation: validateSchema reads and compiles the embedded
 * import schema, and validateXml reads a whole file through a reader validating it against that
 * schema. Both report problems through the same callback, which clears the pass flag and appends
 * each message to Message.
 */
using System;

namespace leagueScheduler.classes.league
{
    class ImportValidator
    {
        #region Private Member Variables
        private bool ivValidates;
        private string ivMessage;
        private System.Xml.Schema.XmlSchema ivSchema;
        #endregion

        #region Public Methods
        public string Message
        {
            get { return ivMessage; }
        }

        public bool validateXml(string pFileName)
        {
            System.Xml.XmlTextReader tr = new System.Xml.XmlTextReader(pFileName);
            // With the resolver set to null, the reader does not fetch external resources named in
            // the file.
            tr.XmlResolver = null;
            // Validates against the schema validateSchema compiled, which must have run first. An
            // element the schema does not declare is reported as a warning, which fails too. The
            // reader comes from XmlReaderSettings: XmlValidatingReader applies no schema under Mono.
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            settings.ValidationType = System.Xml.ValidationType.Schema;
            settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.Schemas.Add(ivSchema);
            settings.XmlResolver = null;
            settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);
            System.Xml.XmlReader vr = System.Xml.XmlReader.Create(tr, settings);
            // Reset before reading so the result reflects only the errors raised during this call.
            ivValidates = true;
            // The body is empty because reading the document through to the end is what makes the
            // validation callbacks fire.
            try
            {
                while (vr.Read()) {}
            }
            finally
            {
                vr.Close();
            }

            return ivValidates; 
        }

        public bool validateSchema()
        {
            ivValidates = true;
            System.Xml.Schema.XmlSchema schema;
            // The schema text is compiled into the assembly as a resource string, so no file on
            // disk is read here.
            System.IO.StringReader sr = new System.IO.StringReader(leagueScheduler.Resources.XML_IMPORT_SCHEMA.LeagueSchedulerImport);
            try
            {
                schema = System.Xml.Schema.XmlSchema.Read(
                    sr,
                    new System.Xml.Schema.ValidationEventHandler(this.ValidationCallBack));

                // Compile the schema.
                schema.Compile(new System.Xml.Schema.ValidationEventHandler(this.ValidationCallBack));
                ivSchema = schema;
            }
            finally
            {
                // The string reader is closed even if reading or compiling the schema throws.
                sr.Close();
            }
            return ivValidates;
        }
        #endregion

        #region Private Callback Methods
        // Method to handle action on validation callback
        private void ValidationCallBack(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            ivValidates = false;
            Console.WriteLine("Validation error: " + args.Message);
            // Messages are appended and never cleared here, so Message keeps text from every
            // earlier failed call on the same instance.
            ivMessage += args.Message + Environment.NewLine;
        }
        #endregion

    }
}
