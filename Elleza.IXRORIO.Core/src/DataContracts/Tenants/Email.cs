/*
 * Groups messaging template types. EmailTemplate is an event that carries a subject and body, an
 * alias names a template and lists its users, and EmailTemplate_Setting ties a template to a
 * setting with an optional trigger time.
 */
using System;
namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	public class EmailTemplate : ADxEvent
	{
		public Int32 EmailTemplateId { get; set; }
		public String EmailTemplateName { get; set; }
		public String EmailSubject { get; set; }
		public String EmailBody { get; set; }
		public Byte EmailTemplateType { get; set; }
		public String EmailTemplateAliasName { get; set; }
		public Byte StatusId { get; set; }

		/// <summary>
		/// Every instance reports the fixed DxEventType.MessagingTemplate value.
		/// </summary>
		public override DxEventType EventType
		{
			get { return DxEventType.MessagingTemplate; }
		}
	}

	public class EmailTemplateAlias
	{
		public Int32 EmailTemplateAliasID { get; set; }
		public String EmailTemplateAliasName { get; set; }
		public Int32 EmailTemplateID { get; set; }
		public String EmailTemplateName { get; set; }
		public Byte StatusId { get; set; }

		public System.Collections.Generic.IEnumerable<EmailTemplateAlias_User> AliasUsers { get; set; }
	}

	public class EmailTemplate_Setting
	{
		public Int32 emailTemplateId { get; set; }
		public Int32 settingId { get; set; }
		/// <summary>
		/// This is nullable, so a template setting can exist without a trigger time.
		/// </summary>
		public DateTimeOffset? triggerTimeStamp { get; set; }
	}

	public class EmailTemplateAlias_User
	{
		public Int32 EmailTemplateAliasID { get; set; }
		public Int32 UserID { get; set; }
		public String Name { get; set; }
		public Boolean IsExternalEmail { get; set; }
	}
}
