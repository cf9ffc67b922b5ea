/*
 * Serializable data contract for one node of a layout tree: ItemNode names the node,
 * ParentItemNode and ChildrenItemNodes hold the node names above and below it, and the rest give
 * its level, name and description resource keys, icon files, identifier and optional ids. With
 * EmitDefaultValue = false, a null SettingType or ViewCount is left out of DataContract output
 * rather than written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
	[Serializable]
	[DataContract]
	public class LayoutHierarchy
	{
		[DataMember]
		public string ItemNode { get; set; }
		[DataMember]
		public int ItemLevel { get; set; }
		[DataMember]
		public string NameResourceKey { get; set; }
		[DataMember]
		public string DescriptionResourceKey { get; set; }
		[DataMember]
		public string IconFile { get; set; }
		[DataMember]
		public string UserSavedIconFile { get; set; }
		[DataMember]
		public string Identifier { get; set; }
		[DataMember]
		public string ParentItemNode { get; set; }
		[DataMember]
		public List<string> ChildrenItemNodes { get; set; }
		[DataMember]
		public int? appSectionID { get; set; }
		[DataMember]
		public int? AdditionalID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string SettingType { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string ViewCount { get; set; }
	}
}
