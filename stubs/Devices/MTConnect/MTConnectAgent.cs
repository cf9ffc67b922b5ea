// Stand-in for an MTConnect agent: GET /probe, /current and /sample (also /<device>/...) with an optional
// ?path=<XPath>, which is matched against the probe document (as an agent does) to pick the data items whose
// latest values are streamed. Devices and values come from the state; Set changes a value.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Devices.MTConnect
{
    public class AgentState
    {
        public List<Device> Devices = new List<Device>();
    }

    public class Device
    {
        public string Id, Name, Uuid;
        public List<DataItem> DataItems = new List<DataItem>();
    }

    public class DataItem
    {
        // Component: the component element holding the item (e.g. Controller, Rotary); empty for the device itself.
        public string Id, Name, Type, SubType, Category = "EVENT", Component, ComponentName, Value;
        // For a CONDITION: Normal, Warning, Fault or Unavailable.
        public string State;
        // Extra attributes of the observation (e.g. nativeCode) and child elements (e.g. alarms).
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();
        public List<Entry> Entries = new List<Entry>();
        public DateTime Timestamp = DateTime.UtcNow;
        public long Sequence;
    }

    public class Entry
    {
        public string Name, Value;
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();
    }

    public class MTConnectAgent : HttpStandIn
    {
        const string C_VERSION = "1.3";
        private long m_nSequence;
        private readonly long m_nInstance = DateTime.UtcNow.Ticks / 10000000;

        public AgentState State { get; }

        public MTConnectAgent(AgentState p_oState)
        {
            State = p_oState;
            foreach (var item in State.Devices.SelectMany(d => d.DataItems))
                item.Sequence = ++m_nSequence;
        }

        public void Set(string p_sDataItemId, string p_sValue, string p_sState = null)
        {
            lock (State)
            {
                var item = State.Devices.SelectMany(d => d.DataItems).First(i => i.Id == p_sDataItemId);
                item.Value = p_sValue;
                item.State = p_sState ?? item.State;
                item.Timestamp = DateTime.UtcNow;
                item.Sequence = ++m_nSequence;
            }
        }

        protected override string Handle(HttpListenerRequest p_oRequest, HttpListenerResponse p_oResponse)
        {
            p_oResponse.ContentType = "text/xml";
            var segments = p_oRequest.Url.AbsolutePath.Trim('/').Split('/');
            var sRequest = segments.Last();
            var sDevice = segments.Length > 1 ? segments[0] : null;
            lock (State)
            {
                var devices = State.Devices.Where(d => sDevice == null || d.Name == sDevice || d.Uuid == sDevice || d.Id == sDevice).ToList();
                if (devices.Count == 0)
                    return error(p_oResponse, 404, "NO_DEVICE", "Could not find the device '" + sDevice + "'");
                var probe = probeDocument(devices);
                if (sRequest == "probe")
                    return toNamespace(probe, "MTConnectDevices").ToString();
                if (sRequest != "current" && sRequest != "sample")
                    return error(p_oResponse, 400, "UNSUPPORTED", "The following path is invalid: " + p_oRequest.Url.AbsolutePath);
                var ids = new HashSet<string>();
                var sPath = p_oRequest.QueryString["path"];
                try
                {
                    foreach (var element in string.IsNullOrEmpty(sPath) ? new[] { probe.Root } : probe.XPathSelectElements(sPath))
                        foreach (var dataItem in element.DescendantsAndSelf("DataItem"))
                            ids.Add((string)dataItem.Attribute("id"));
                }
                catch (XPathException)
                {
                    return error(p_oResponse, 400, "INVALID_XPATH", "The path could not be parsed. Invalid syntax: " + sPath);
                }
                if (ids.Count == 0)
                    return error(p_oResponse, 400, "INVALID_XPATH", "The path could not be parsed. Invalid syntax: " + sPath);
                // /sample gets the same answer as /current: the from and count query parameters
                // are ignored and only the latest value of each item is sent, whereas an MTConnect
                // agent returns the buffered observations from the requested sequence on.
                return streamsDocument(devices, ids).ToString();
            }
        }

        private XElement header()
        {
            return new XElement("Header", new XAttribute("creationTime", DateTime.UtcNow.ToString("s") + "Z"), new XAttribute("sender", "127.0.0.1"),
                new XAttribute("instanceId", m_nInstance), new XAttribute("version", C_VERSION), new XAttribute("bufferSize", 131072),
                new XAttribute("firstSequence", 1), new XAttribute("lastSequence", m_nSequence), new XAttribute("nextSequence", m_nSequence + 1));
        }

        private static IEnumerable<IGrouping<string, DataItem>> components(Device p_oDevice)
        {
            return p_oDevice.DataItems.GroupBy(i => (i.Component ?? "") + "/" + (i.ComponentName ?? ""));
        }

        private static string componentId(Device p_oDevice, DataItem p_oItem)
        {
            return string.IsNullOrEmpty(p_oItem.Component) ? p_oDevice.Id : p_oDevice.Id + "_" + (p_oItem.ComponentName ?? p_oItem.Component).ToLowerInvariant();
        }

        // The probe document without namespace, so that path filters match it as written.
        private XDocument probeDocument(List<Device> p_lstDevices)
        {
            return new XDocument(new XElement("MTConnectDevices", header(), new XElement("Devices", p_lstDevices.Select(d =>
            {
                var device = new XElement("Device", new XAttribute("id", d.Id), new XAttribute("name", d.Name), new XAttribute("uuid", d.Uuid ?? d.Id));
                var children = new XElement("Components");
                foreach (var group in components(d))
                {
                    var first = group.First();
                    var dataItems = new XElement("DataItems", group.Select(i => new XElement("DataItem", new XAttribute("id", i.Id), new XAttribute("name", i.Name ?? i.Id),
                        new XAttribute("type", i.Type), new XAttribute("category", i.Category), i.SubType == null ? null : new XAttribute("subType", i.SubType))));
                    if (string.IsNullOrEmpty(first.Component))
                        device.Add(dataItems);
                    else
                        children.Add(new XElement(first.Component, new XAttribute("id", componentId(d, first)), new XAttribute("name", first.ComponentName ?? first.Component), dataItems));
                }
                if (children.HasElements)
                    device.Add(children);
                return device;
            }))));
        }

        private XDocument streamsDocument(List<Device> p_lstDevices, HashSet<string> p_ids)
        {
            var streams = new XElement("Streams");
            foreach (var d in p_lstDevices.Where(d => d.DataItems.Any(i => p_ids.Contains(i.Id))))
            {
                var deviceStream = new XElement("DeviceStream", new XAttribute("name", d.Name), new XAttribute("uuid", d.Uuid ?? d.Id));
                foreach (var group in components(d).Where(g => g.Any(i => p_ids.Contains(i.Id))))
                {
                    var first = group.First();
                    var componentStream = new XElement("ComponentStream", new XAttribute("component", string.IsNullOrEmpty(first.Component) ? "Device" : first.Component),
                        new XAttribute("name", string.IsNullOrEmpty(first.Component) ? d.Name : first.ComponentName ?? first.Component), new XAttribute("componentId", componentId(d, first)));
                    foreach (var category in new[] { "SAMPLE:Samples", "EVENT:Events", "CONDITION:Condition" }.Select(s => s.Split(':')))
                    {
                        var items = group.Where(i => p_ids.Contains(i.Id) && i.Category == category[0]).ToList();
                        if (items.Count > 0)
                            componentStream.Add(new XElement(category[1], items.Select(observation)));
                    }
                    deviceStream.Add(componentStream);
                }
                streams.Add(deviceStream);
            }
            return toNamespace(new XDocument(new XElement("MTConnectStreams", header(), streams)), "MTConnectStreams");
        }

        // SPINDLE_SPEED -> SpindleSpeed; a condition is named by its state.
        private static XElement observation(DataItem p_oItem)
        {
            var sName = p_oItem.Category == "CONDITION" ? p_oItem.State ?? "Normal"
                : string.Concat(p_oItem.Type.Split('_').Select(w => w.Substring(0, 1) + w.Substring(1).ToLowerInvariant()));
            var element = new XElement(sName, new XAttribute("dataItemId", p_oItem.Id), new XAttribute("timestamp", p_oItem.Timestamp.ToString("o")),
                new XAttribute("name", p_oItem.Name ?? p_oItem.Id), new XAttribute("sequence", p_oItem.Sequence));
            if (p_oItem.Category == "CONDITION")
                element.Add(new XAttribute("type", p_oItem.Type));
            element.Add(p_oItem.Attributes.Select(a => new XAttribute(a.Key, a.Value)));
            element.Add(p_oItem.Entries.Select(e => new XElement(e.Name, e.Attributes.Select(a => new XAttribute(a.Key, a.Value)), e.Value)));
            // An item whose Value is null gives an empty element, whereas an agent reports
            // UNAVAILABLE for an observation with no known value.
            if (p_oItem.Entries.Count == 0)
                element.Add(p_oItem.Value);
            return element;
        }

        private static XDocument toNamespace(XDocument p_oDocument, string p_sSchema)
        {
            XNamespace ns = "urn:mtconnect.org:" + p_sSchema + ":" + C_VERSION;
            foreach (var element in p_oDocument.Descendants())
                element.Name = ns + element.Name.LocalName;
            return p_oDocument;
        }

        private string error(HttpListenerResponse p_oResponse, int p_nStatus, string p_sCode, string p_sText)
        {
            p_oResponse.StatusCode = p_nStatus;
            return toNamespace(new XDocument(new XElement("MTConnectError", header(),
                new XElement("Errors", new XElement("Error", new XAttribute("errorCode", p_sCode), p_sText)))), "MTConnectError").ToString();
        }
    }
}
