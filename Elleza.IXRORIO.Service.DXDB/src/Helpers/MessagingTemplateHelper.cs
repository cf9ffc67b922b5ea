/*
 * Finds a messaging template by exact name in an already loaded list.
 */
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elleza.IXRORIO.Service.DXDB.Helpers
{
    public class MessagingTemplateHelper
    {
        /// <summary>
        /// An empty name or null list gives null. If names repeat, the first match is returned
        /// without throwing.
        /// </summary>
        public static MessagingTemplate GetMessagingTemplateByNameFromLists(string p_sName, List<MessagingTemplate> p_lstMessagingTemplates)
        {
            if (String.IsNullOrEmpty(p_sName) || p_lstMessagingTemplates == null)
            {
                return null;
            }
            return (from emt in p_lstMessagingTemplates where emt.messagingTemplateName == p_sName select emt).FirstOrDefault();

        }
    }
}
