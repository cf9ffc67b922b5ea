/*
 * Checks an XML string against the MTConnect devices schema and returns false if any schema rule
 * is broken. ValidateDevices resets the instance flag m_bIsValidDevices at the start of each call,
 * and the validation callback clears it on each error. Two calls on the same instance at the same
 * time would share that flag.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;

namespace Elleza.DX.Common.MTConnect
{
    public class CMTConnectSchemaUtil
    {
        private bool m_bIsValidDevices = true;

        public bool ValidateDevices(string p_sXml)
        {
            m_bIsValidDevices = true;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlSchemaSet oSchemaSet = new XmlSchemaSet();
            // The schema is opened by a relative file name, so it is resolved against the process
            // working directory.
            XmlTextReader oTxtReaderSchema = new XmlTextReader("MTConnectDevices_1.1.xsd");
            oSchemaSet.Add(null, oTxtReaderSchema);
            StringReader strBuffInput = new StringReader(p_sXml);
            // LoadXml throws XmlException on input that is not well-formed. Such input therefore
            // raises an exception instead of returning false.
            xmlDoc.LoadXml(p_sXml);
            XmlTextReader oTxtReaderInput = new XmlTextReader(strBuffInput);
            oTxtReaderInput.DtdProcessing = DtdProcessing.Ignore;
            oTxtReaderInput.XmlResolver = null;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationEventHandler += new ValidationEventHandler(validateDevicesEventHandler);
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas.Add(oSchemaSet);
            XmlReader reader = XmlReader.Create(oTxtReaderInput, settings);
            // Validation happens as the reader advances, so the whole input has to be read.
            // Because a handler is attached, schema errors call it instead of throwing.
            while (reader.Read())
            {
            }
            reader.Close();
            return m_bIsValidDevices;
        }

        private void validateDevicesEventHandler(object p_oSender, ValidationEventArgs p_args)
        {
            m_bIsValidDevices = false;
        }
    }
}
