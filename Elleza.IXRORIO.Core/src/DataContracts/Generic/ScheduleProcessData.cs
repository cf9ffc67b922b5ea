/*
 * Plain holder bundling a Setting, a MessagingTemplate_Setting, a list of User, a process setting
 * id, template id and names, a trigger flag and timestamp, and a client time-zone id as text.
 * Nothing is initialized, so the references start null.
 */
using Elleza.IXRORIO.Core.DataContracts.Tenants;

using System;
using System.Collections.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    public class ScheduleProcessData
    {
        public Setting setting { get; set; }
        public MessagingTemplate_Setting messagingTemplateSetting { get; set; }
        public List<User> userList { get; set; }
        public int processSettingId { get; set; }
        public bool triggerMessage { get; set; }
        public string templateName { get; set; }
        public int templateTypeId { get; set; }
        public string templateTypeName { get; set; }
        public DateTimeOffset triggerTimestamp { get; set; }
        public string clientTimeZoneId { get; set; }
    }
}
