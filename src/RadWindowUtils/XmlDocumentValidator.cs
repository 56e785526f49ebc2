/*
 * Validates an in-memory XML document against a schema and keeps the message of the last problem
 * found. ValidateDocument clears the stored message, streams the document's serialised text
 * through a validating reader, and the handler overwrites the message on each report. Success is
 * read back as an empty message.
 */
namespace Telerik.RadWindowUtils
{
	using System;
	using System.IO;
	using System.Text;
	using System.Xml;
	using System.Xml.Schema;

	internal class XmlDocumentValidator
	{
		#region Variables and Properties

		protected string		validationMessage = String.Empty;

		#endregion 

		#region Constructor
		internal XmlDocumentValidator()
		{
			
		}
		#endregion

		#region Methods

		internal bool ValidateDocument( System.Xml.XmlDocument xmlDoc, System.Xml.XmlTextReader xsdDoc )
		{
			// Without this reset, an earlier error would make a valid document report failure.
			ClearValidationResult();
			XmlSchemaCollection myXmlSchemaColl = new XmlSchemaCollection();    				
			myXmlSchemaColl.Add("", xsdDoc);	
			// Re-serialises the document and validates the text as read, whatever its characters.
			XmlTextReader xmlReader = new XmlTextReader( new StringReader( xmlDoc.OuterXml ) );
			// Null resolvers keep external references from being fetched.
			xmlReader.XmlResolver = null;
			XmlValidatingReader xmlValReader = new XmlValidatingReader(xmlReader);
			xmlValReader.XmlResolver = null;
			xmlValReader.Schemas.Add(myXmlSchemaColl);
			// With a handler attached, validation errors arrive here instead of being thrown, so
			// reading continues to the end.
			xmlValReader.ValidationEventHandler += new ValidationEventHandler(ValidationErrorHandler);

			while (xmlValReader.Read());
			xmlValReader.Close();

			return !LastValidationFailed;
		}

		#endregion

		#region Properties

		public string LastValidationMessage
		{
			get { return validationMessage; }
		}

		public bool LastValidationFailed
		{
			get{ return validationMessage != String.Empty; }
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Severity is not checked, so a warning also counts as a failure.
		/// </summary>
		private void ValidationErrorHandler(object sender, ValidationEventArgs args)
		{
			validationMessage = args.Message;
		}

		#endregion

		#region Private Methods

		private void ClearValidationResult()
		{
			validationMessage = String.Empty;
		}

		#endregion
	}
}
