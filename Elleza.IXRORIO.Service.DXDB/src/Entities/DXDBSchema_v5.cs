/*
 * Defines the row types that the Dapper data access maps to database tables through its table and
 * key attributes, and a few plain data shapes that have no table attribute. The types never call
 * each other; each one stands alone as a bag of properties named in the same case as its columns.
 * Most table types override Equals and GetHashCode so that rows can be compared by value and kept
 * in hashed collections. Where Clone is present it returns a shallow copy made by MemberwiseClone.
 * Equals uses an `is` pattern, so null or an object of another type gives false.
 */
using System;

namespace Elleza.IXRORIO.Service.DXDB.Entities
{
	/// <summary>
	/// Maps to the WorkOrderOperation table. The nullable counts and times may be absent, and a
	/// null column then reads as null rather than zero or a default date.
	/// </summary>
	[Dapper.Table("WorkOrderOperation")]
	public class WorkOrderOperation : ICloneable
	{
		public int	equipmentId	{ get;set; }

		public string workOrderNumber { get; set; }

		public string operation { get; set; }

		public int partCountPerCycle { get; set; }

		public int? goodParts { get; set; }

		public int? scrapParts { get; set; }

		public int? goodPartsNew { get; set; }

		public int? scrapPartsNew { get; set; }

		public DateTime? startTime { get; set; }

		public DateTime? lastStartTime { get; set; }

		public DateTime? finishTime { get; set; }

		public DateTime? lastConfirmedTime { get; set; }
		public DateTime? projectedFinishTime { get; set; }

		public int ordinal { get; set; }
		public int statusId { get; set; }
		public double? idealOperationTime { get; set; }
		public int operationTimeSourceId { get; set; }
		public int isProjectedFinishCalculated { get; set; }

		/// <summary>
		/// Compares every one of the eighteen properties. Lifted == on the nullable fields treats
		/// two nulls as equal and null against a value as unequal, and == on the strings compares
		/// their text.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is WorkOrderOperation obj1))
			{
				return false;
			}
			return obj1.equipmentId == equipmentId && obj1.workOrderNumber == workOrderNumber && obj1.operation == operation && obj1.partCountPerCycle == partCountPerCycle && obj1.goodParts == goodParts && obj1.scrapParts == scrapParts && obj1.goodPartsNew == goodPartsNew && obj1.scrapPartsNew == scrapPartsNew && obj1.startTime == startTime && obj1.lastStartTime == lastStartTime && obj1.finishTime == finishTime && obj1.projectedFinishTime == projectedFinishTime && obj1.lastConfirmedTime == lastConfirmedTime && obj1.ordinal == ordinal && obj1.statusId == statusId && obj1.idealOperationTime == idealOperationTime && obj1.operationTimeSourceId == operationTimeSourceId && obj1.isProjectedFinishCalculated == isProjectedFinishCalculated;
		}

		/// <summary>
		/// XORs the hash of each property that Equals compares, so equal rows always get equal
		/// hashes. A null string adds 0, and a nullable with no value also hashes to 0. XOR ignores
		/// order, so swapping the values of two fields of the same type gives the same hash.
		/// Example: goodParts 5 with scrapParts 2 hashes the same as goodParts 2 with scrapParts 5,
		/// and Equals tells them apart.
		/// </summary>
		public override int GetHashCode()
		{
			return equipmentId.GetHashCode() ^ (workOrderNumber?.GetHashCode() ?? 0) ^ (operation?.GetHashCode() ?? 0) ^ partCountPerCycle.GetHashCode() ^ goodParts.GetHashCode() ^ scrapParts.GetHashCode() ^ goodPartsNew.GetHashCode() ^ scrapPartsNew.GetHashCode() ^ startTime.GetHashCode() ^ lastStartTime.GetHashCode() ^ finishTime.GetHashCode() ^ projectedFinishTime.GetHashCode() ^ lastConfirmedTime.GetHashCode() ^ ordinal.GetHashCode() ^ statusId.GetHashCode() ^ idealOperationTime.GetHashCode() ^ operationTimeSourceId.GetHashCode() ^ isProjectedFinishCalculated.GetHashCode();
		}

		/// <summary>
		/// Every property is a value type, a nullable value type or an immutable string, so this
		/// shallow copy can be changed without touching the source row.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		public string ToString()
		{
			// A null or empty workOrderNumber or operation prints as nothing after its label, and
			// an idealOperationTime with no value prints as empty too. The numeric fields are
			// always printed.
			return ("Work Order: " + (string.IsNullOrEmpty(workOrderNumber) ? string.Empty : workOrderNumber) + " Operation: " + (string.IsNullOrEmpty(operation) ? string.Empty : operation) + " EquipmentName: " + equipmentId.ToString() + " PartCountPerCycle: " + partCountPerCycle.ToString() + " IdealOperationTime: " + (!idealOperationTime.HasValue ? string.Empty : idealOperationTime.ToString()) + " OperationTimeSourceId: " + operationTimeSourceId.ToString() + " StatusId: " + statusId.ToString()).Trim();
		}
	}

    /// <summary>
    /// Maps to the WorkOrder table. startTime is a plain DateTime, while dueDate and buildQuantity
    /// are nullable and may be missing.
    /// </summary>
    [Dapper.Table("WorkOrder")]
    public class WorkOrder : ICloneable
    {
        public string workOrderNumber { get; set; }

        public string workOrderDescription { get; set; }

        public string partNumber { get; set; }

        public DateTime startTime { get; set; }

        public DateTime? dueDate { get; set; }

        public int? buildQuantity { get; set; }
        public int statusId { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is WorkOrder obj1))
            {
                return false;
            }
            // Compares all seven properties. Two nulls count as equal for the strings and the
            // nullables.
            return (obj1.workOrderNumber == workOrderNumber && obj1.workOrderDescription == workOrderDescription && obj1.partNumber == partNumber && obj1.startTime == startTime && obj1.dueDate == dueDate && obj1.buildQuantity == buildQuantity && obj1.statusId == statusId);
        }
        public override int GetHashCode()
        {
            // XOR of the seven property hashes, with 0 used for a null string or an empty
            // nullable. It covers the same fields as Equals.
            return ((((workOrderNumber?.GetHashCode() ?? 0) ^ (workOrderDescription?.GetHashCode() ?? 0)) ^ (partNumber?.GetHashCode() ?? 0)) ^ startTime.GetHashCode()) ^ dueDate.GetHashCode() ^ buildQuantity.GetHashCode() ^ statusId.GetHashCode();
        }

        public object Clone()
        {
            // All members are immutable strings or value types, so the shallow copy is independent
            // of the source.
            return MemberwiseClone();
        }

        public override string ToString()
        {
            // Dates are printed through .Date, so the time of day always shows as midnight.
            // Example: a dueDate of 14:30 prints its calendar day with 00:00:00 in the current
            // culture's format. A missing dueDate or buildQuantity leaves its label followed by
            // nothing.
            return ("WorkOrder: " + ((string.IsNullOrEmpty(workOrderNumber)) ? string.Empty : workOrderNumber) + " WorkOrderDescription: " + ((string.IsNullOrEmpty(workOrderDescription)) ? string.Empty : workOrderDescription) + " PartNumber: " + ((string.IsNullOrEmpty(partNumber)) ? string.Empty : partNumber) + " StartTime: " + startTime.Date.ToString() + " DueDate: " + ((dueDate.HasValue) ? ((DateTime)dueDate).Date.ToString(): string.Empty) +" BuildQuantity: " + ((!buildQuantity.HasValue) ? string.Empty : buildQuantity.Value.ToString()) + " StatusId: " + statusId.ToString()).Trim();
        }
    }
    /// <summary>
    /// Maps to PPHExcludedDowntimeIds, a table with one column. Each row holds one
    /// equipmentStatusId.
    /// </summary>
    [Dapper.Table("PPHExcludedDowntimeIds")]
    public class PPHExcludedDowntimeIds : ICloneable
    {
        public int equipmentStatusId { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is PPHExcludedDowntimeIds obj1))
            {
                return false;
            }
            // Two rows are equal exactly when they hold the same equipmentStatusId.
            return obj1.equipmentStatusId == equipmentStatusId;
        }

        public override int GetHashCode()
        {
            return equipmentStatusId.GetHashCode() ^ equipmentStatusId.GetHashCode();
        }

        public override string ToString()
        {
            // No space follows the colon, so id 7 prints as "EquipmentStatusId:7".
            return "EquipmentStatusId:" + equipmentStatusId.ToString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
    /// <summary>
    /// Maps to PPHDowntimeSum. Each row carries one downtimeSum total for one equipmentId, with an
    /// optional statusTime.
    /// </summary>
    [Dapper.Table("PPHDowntimeSum")]
    public class PPHDowntimeSum : ICloneable 
	{
		public int equipmentId { get; set; }

		public int downtimeSum { get; set; }

		public DateTime? statusTime { get; set; }

		public override bool Equals(object obj)
		{
			if (!(obj is PPHDowntimeSum obj1))
			{
				return false;
			}
			// Compares all three fields. Two null statusTime values count as equal.
			return obj1.equipmentId == equipmentId && obj1.downtimeSum == downtimeSum && obj1.statusTime == statusTime;
		}

		public override int GetHashCode()
		{
			return equipmentId.GetHashCode() ^ equipmentId.GetHashCode() ^ downtimeSum.GetHashCode() ^ downtimeSum.GetHashCode() ^ statusTime.GetHashCode() ^ statusTime.GetHashCode();
		}

		public override string ToString()
		{
			// A null statusTime prints as an empty string, because Nullable ToString returns ""
			// when there is no value.
			return "EquipmentId:" + equipmentId.ToString() + " DowntimeSum:" + downtimeSum.ToString() + " StatusTime:" + statusTime.ToString();
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
    /// <summary>
    /// Maps to the User table. plantId and translationId are nullable, and isTempPassword is held
    /// as a byte.
    /// </summary>
    [Dapper.Table("User")]
    public class User : ICloneable
    {
        public int userId { get; set; }

        public int userTypeId { get; set; }

        public string userName { get; set; }

        public string userFirstName { get; set; }

        public string userLastName { get; set; }

        public string userPassword { get; set; }

        public int? plantId { get; set; }
        public string companyEmail { get; set; }
        public string externalEmail { get; set; }
        public string mobilePhone { get; set; }

        public int? translationId { get; set; }

        public int statusId { get; set; }

        public byte isTempPassword { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is User obj1))
            {
                return false;
            }
            // Compares all thirteen properties, userPassword among them. Two User objects that
            // differ only in stored password are therefore unequal.
            return obj1.userId == userId && obj1.userTypeId == userTypeId && obj1.userName == userName && obj1.userFirstName == userFirstName && obj1.userLastName == userLastName && obj1.userPassword == userPassword && obj1.plantId == plantId && obj1.companyEmail == companyEmail && obj1.externalEmail == externalEmail && obj1.mobilePhone == mobilePhone && obj1.translationId == translationId && obj1.statusId == statusId && obj1.isTempPassword == isTempPassword;
        }

        public override int GetHashCode()
        {
            // XOR over the same thirteen fields that Equals compares. Null strings and empty
            // nullables each add 0.
            return userId.GetHashCode() ^ userTypeId.GetHashCode() ^ (userName?.GetHashCode() ?? 0) ^ (userFirstName?.GetHashCode() ?? 0) ^ (userLastName?.GetHashCode() ?? 0) ^ (userPassword?.GetHashCode() ?? 0) ^ plantId.GetHashCode() ^ (companyEmail?.GetHashCode() ?? 0) ^ (externalEmail?.GetHashCode() ?? 0) ^ (mobilePhone?.GetHashCode() ?? 0) ^ translationId.GetHashCode() ^ statusId.GetHashCode() ^ isTempPassword.GetHashCode();
        }

        public override string ToString()
        {
            // Leaves out the password, both email fields, the mobile phone, userTypeId,
            // translationId and isTempPassword. A null name prints as nothing, and a null plantId
            // prints as an empty string.
            return "UserId:" + userId.ToString() + " UserName:" + userName + " UserFirstName:" + userFirstName + " UserLastName:" + userLastName + " plantId:" + plantId.ToString() + " StatusId:" + statusId.ToString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
    /// <summary>
    /// Maps to User_Equipment, the table that links a user to a piece of equipment with a
    /// reasonType and a timeStamp. Only userId carries the key attribute.
    /// </summary>
    [Dapper.Table("User_Equipment")]
    public class User_Equipment : ICloneable
    {
        [Dapper.Key]
        public int userId { get; set; }

        public int equipmentId { get; set; }

        public short reasonType { get; set; }

        public DateTime timeStamp { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is User_Equipment obj1))
            {
                return false;
            }
            // Compares all four fields, so the same user and equipment pair with a different
            // timeStamp is a different row.
            return (obj1.userId == userId && obj1.equipmentId == equipmentId && obj1.reasonType == reasonType && obj1.timeStamp == timeStamp);
        }
        public override int GetHashCode()
        {
            // XOR of the four field hashes, matching the fields Equals compares.
            return (((userId.GetHashCode() ^ equipmentId.GetHashCode()) ^ reasonType.GetHashCode()) ^ timeStamp.GetHashCode());
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
    /// <summary>
    /// Maps to EquipmentCommunicationSetting. Each row is one named text setting that belongs to
    /// the equipmentCommunicationId it carries. The class has no Clone.
    /// </summary>
    [Dapper.Table("EquipmentCommunicationSetting")]
    public class EquipmentCommunicationSetting
    {
        public int equipmentCommunicationSettingId { get; set; }

        public int equipmentCommunicationId { get; set; }

        public string settingName { get; set; }

        public string settingValue { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is EquipmentCommunicationSetting obj1))
            {
                return false;
            }
            // Compares the setting id, the owning communication id, the name and the value. The
            // string comparisons are case-sensitive, because == on strings is ordinal.
            return (obj1.equipmentCommunicationSettingId == equipmentCommunicationSettingId && obj1.equipmentCommunicationId == equipmentCommunicationId && obj1.settingName == settingName && obj1.settingValue == settingValue);
        }

        public override int GetHashCode()
        {
            // Null name or value adds 0 to the XOR.
            return (((equipmentCommunicationSettingId.GetHashCode() ^ equipmentCommunicationId.GetHashCode()) ^ (settingName?.GetHashCode() ?? 0)) ^ (settingValue?.GetHashCode() ?? 0));
        }
    }
    /// <summary>
    /// Maps to EquipmentCommunication, which ties an equipmentId to a communicationId and carries a
    /// pollRate.
    /// </summary>
    [Dapper.Table("EquipmentCommunication")]
    public class EquipmentCommunication
    {
        public int equipmentCommunicationId { get; set; }

        public int equipmentId { get; set; }

        public int communicationId { get; set; }

        public int pollRate { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is EquipmentCommunication obj1))
            {
                return false;
            }
            // Compares all four integer fields.
            return (obj1.equipmentCommunicationId == equipmentCommunicationId && obj1.equipmentId == equipmentId && obj1.communicationId == communicationId && obj1.pollRate == pollRate);
        }

        public override int GetHashCode()
        {
            return (((equipmentCommunicationId.GetHashCode() ^ equipmentId.GetHashCode()) ^ communicationId.GetHashCode()) ^ pollRate.GetHashCode());
        }
    }
    /// <summary>
    /// Maps to CurrentEquipmentPart. Equals is not overridden, so two instances compare by
    /// reference even when every field matches.
    /// </summary>
    [Dapper.Table("CurrentEquipmentPart")]
    public class CurrentEquipmentPart : ICloneable
    {
        public int equipmentID { get; set; }

        public string partNumber { get; set; }

        public DateTime timeStamp { get; set; }

        public int currentlyActive { get; set; }

        public object Clone()
        {
            // Shallow copy. The only reference member is the immutable partNumber string.
            return MemberwiseClone();
        }
    }
    /// <summary>
    /// Maps to CurrentEquipmentPartCount. Each row is one running quantity for an equipment, part
    /// number, part count id and shift.
    /// </summary>
    [Dapper.Table("CurrentEquipmentPartCount")]
    public class CurrentEquipmentPartCount : ICloneable
    {
        public int equipmentId { get; set; }

        public string partNumber { get; set; }

        public int partCountId { get; set; }

        public int quantity { get; set; }

        public int shiftId { get; set; }
        public string notes { get; set; }
        public DateTime lastTimeStamp { get; set; }

        public int partCountTypeId { get; set; }


        public override bool Equals(object obj)
        {
            if (!(obj is CurrentEquipmentPartCount obj1))
            {
                return false;
            }
            // Compares equipmentId, partNumber, partCountId, quantity, shiftId, notes and
            // lastTimeStamp. partCountTypeId is not among them.
            return obj1.equipmentId == equipmentId && obj1.partNumber == partNumber && obj1.partCountId == partCountId && obj1.quantity == quantity && obj1.shiftId == shiftId && obj1.notes == notes && obj1.lastTimeStamp == lastTimeStamp;
        }

        public override int GetHashCode()
        {
            return equipmentId.GetHashCode() ^ (partNumber?.GetHashCode() ?? 0) ^ partCountId.GetHashCode() ^ quantity.GetHashCode() ^ quantity.GetHashCode() ^ shiftId.GetHashCode() ^ (notes?.GetHashCode() ?? 0) ^ lastTimeStamp.GetHashCode();
        }

        public object Clone()
        {
            // All members are value types or strings, so the copy can be changed without touching
            // the source.
            return MemberwiseClone();
        }
    }
    /// <summary>
    /// Maps to CustomCommand, with customCommandId marked as the key.
    /// </summary>
    [Dapper.Table("CustomCommand")]
	public class CustomCommand
	{
		[Dapper.Key]
		public int customCommandId { get; set; }

		public string commandIdentifier { get; set; }

		public string commandDescription { get; set; }

		public override bool Equals(object obj)
		{
			if (!(obj is CustomCommand obj1))
			{
				return false;
			}
			// Compares the id, the identifier and the description. Two null strings count as
			// equal.
			return obj1.customCommandId == customCommandId && obj1.commandIdentifier == commandIdentifier && obj1.commandDescription == commandDescription;
		}

		public override int GetHashCode()
		{
			return customCommandId.GetHashCode() ^ (commandIdentifier?.GetHashCode() ?? 0) ^ (commandDescription?.GetHashCode() ?? 0);
		}
	}
	/// <summary>
	/// Maps to CustomCommandAssignment, a link table of customCommandId and equipmentId pairs.
	/// </summary>
	[Dapper.Table("CustomCommandAssignment")]
	public class CustomCommandAssignment
	{
		public int customCommandId { get; set; }

		public int equipmentId { get; set; }

		public override bool Equals(object obj)
		{
			if (!(obj is CustomCommandAssignment obj1))
			{
				return false;
			}
			// Two assignments are equal when they link the same command to the same equipment.
			return obj1.customCommandId == customCommandId && obj1.equipmentId == equipmentId;
		}

		public override int GetHashCode()
		{
			return customCommandId.GetHashCode() ^ equipmentId.GetHashCode();
		}
	}
    /// <summary>
    /// Holds the CustomCommand fields together with an equipmentId in one flat object. It has no
    /// table attribute and no equality override.
    /// </summary>
    public class CustomCommandData
    {
        public int equipmentId { get; set; }

        public int customCommandId { get; set; }

        public string commandIdentifier { get; set; }

        public string commandDescription { get; set; }
    }

    /// <summary>
    /// Maps to CustomVariableCurrent, which holds the latest value for each custom variable on each
    /// piece of equipment.
    /// </summary>
    [Dapper.Table("CustomVariableCurrent")]
    public class CustomVariableCurrent : ICloneable
    {
        public int customVariableId { get; set; }

        public int equipmentId { get; set; }

        public string value { get; set; }

        public DateTime timeStamp { get; set; }

        public int? indicator { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is CustomVariableCurrent obj1))
            {
                return false;
            }
            // Identity comes only from customVariableId and equipmentId. Two readings of the same
            // variable on the same equipment compare equal whatever their value, timeStamp or
            // indicator, so a hashed set keeps only one of them.
            return (obj1.customVariableId == customVariableId && obj1.equipmentId == equipmentId);
        }

        public override int GetHashCode()
        {
            // Hashes the same two ids that Equals uses, which keeps the hash consistent with
            // equality.
            return customVariableId.GetHashCode() ^ equipmentId.GetHashCode();
        }

        public object Clone()
        {
            // Shallow copy. value is an immutable string, and indicator is a nullable value type
            // that is copied with the object.
            return MemberwiseClone();
        }
    }
    /// <summary>
    /// Plain shape with no table attribute. duration is carried as text, and startTime may be null.
    /// </summary>
    public class EquipmentCurrentPartNumberData
    {
        public int equipmentId { get; set; }

        public string partNumber { get; set; }

        public DateTime? startTime { get; set; }

        public string duration { get; set; }

        public int currentlyActive { get; set; }
    }
    /// <summary>
    /// Maps to EquipmentProcess, keyed on equipmentProcessId. Each row names one process on one
    /// equipment.
    /// </summary>
    [Dapper.Table("EquipmentProcess")]
    public class EquipmentProcess
    {
		[Dapper.Key]
        public int equipmentProcessId { get; set; }

        public int equipmentId { get; set; }

       public string processName { get; set; }

       public override bool Equals(object obj)
       {
           if (!(obj is EquipmentProcess obj1))
           {
               return false;
           }
           // Compares the id, the processName and the equipmentId.
           return (obj1.equipmentProcessId == equipmentProcessId && obj1.processName == processName && obj1.equipmentId == equipmentId);
       }
       public override int GetHashCode()
       {
           // Uses the raw equipmentProcessId in the XOR. That is the same value its GetHashCode
           // would return, since an int hashes to itself.
           return (((equipmentProcessId ^ (processName?.GetHashCode() ?? 0)) ^ equipmentId.GetHashCode()));
       }

       public override string ToString()
       {
           return "equipmentProcessId: " + equipmentProcessId.ToString() + "processName:" + processName + " equipmentId:" + equipmentId.ToString();
       }
    }
    /// <summary>
    /// Plain shape with no table attribute, describing one equipment status for one equipmentId.
    /// equipmentParentStatusId may be null.
    /// </summary>
    public class EquipmentStatusData
    {
        public int equipmentId { get; set; }

        public int equipmentStatusId { get; set; }

        public int equipmentStatusTypeId { get; set; }

        public string equipmentStatusIdentifier { get; set; }

        public string equipmentStatusDescription { get; set; }

        public int equipmentStatusColor { get; set; }

        public int? equipmentParentStatusId { get; set; }

        public int notesRequiredId { get; set; }

        public int statusId { get; set; }

    }
    /// <summary>
    /// Maps to EquipmentStatusGroupAssignment, a link table between a status group and an
    /// equipment.
    /// </summary>
    [Dapper.Table("EquipmentStatusGroupAssignment")]
    public class EquipmentStatusGroupAssignment
    {
        public int equipmentStatusGroupId { get; set; }

        public int equipmentId { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is EquipmentStatusGroupAssignment obj1))
            {
                return false;
            }
            // Equal when both the group and the equipment match.
            return obj1.equipmentStatusGroupId == equipmentStatusGroupId && obj1.equipmentId == equipmentId;
        }

        public override int GetHashCode()
        {
            return equipmentStatusGroupId.GetHashCode() ^ equipmentId.GetHashCode();
        }

    }
    /// <summary>
    /// Maps to FileUpload, keyed on a long fileUploadId. Equals is not overridden, so comparison is
    /// by reference.
    /// </summary>
    [Dapper.Table("FileUpload")]
    public class FileUpload
    {
		[Dapper.Key]
		public long fileUploadId { get; set; }

		public long fileType { get; set; }

        public DateTime receivedDate { get; set; }

        public string fileName { get; set; }

        public long uploadAttempts { get; set; }

        public short uploadStatus { get; set; }
    }
    /// <summary>
    /// Maps to IdealTime, keyed on idealTimeId. setupTime, cycleTime and operationTime are each
    /// nullable and each has its own source id. Equals is not overridden.
    /// </summary>
    [Dapper.Table("IdealTime")]
    public class IdealTime : ICloneable
    {
		[Dapper.Key]
		public int idealTimeId { get; set; }

		public string partNumber { get; set; }

        public int equipmentId { get; set; }

        public double? setupTime { get; set; }

        public double? cycleTime { get; set; }

        public double? operationTime { get; set; }

        public int setupTimeSourceId { get; set; }

        public int cycleTimeSourceId { get; set; }

        public int operationTimeSourceId { get; set; }

        public int statusId { get; set; }

        public object Clone()
        {
            // Shallow copy. The nullable doubles are copied by value, and partNumber is an
            // immutable string.
            return MemberwiseClone();
        }
    }
    /// <summary>
    /// Maps to Communication, which pairs a communicationId with a role string and a type string.
    /// </summary>
    [Dapper.Table("Communication")]
    public class Communication
    {
        public int communicationId { get; set; }

        public string communicationRole { get; set; }

        public string communicationType { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is Communication obj1))
            {
                return false;
            }
            // Compares the id, the role and the type. Two null strings count as equal.
            return obj1.communicationId == communicationId && obj1.communicationRole == communicationRole && obj1.communicationType == communicationType;
        }

        public override int GetHashCode()
        {
            return communicationId.GetHashCode() ^ (communicationRole?.GetHashCode() ?? 0) ^ (communicationType?.GetHashCode() ?? 0);
        }
    }
    /// <summary>
    /// Maps to PartCount, keyed on partCountId. parentPartCountId is a plain int and cannot hold
    /// null.
    /// </summary>
    [Dapper.Table("PartCount")]
    public class PartCount : ICloneable
    {
		[Dapper.Key]
		public int partCountId { get; set; }

		public int partCountTypeId { get; set; }

		public string partCountIdentifier { get; set; }

		public string partCountDescription { get; set; }

		public int partCountColor { get; set; }

		public int parentPartCountId { get; set; }

		public override bool Equals(object obj)
		{
			if (!(obj is PartCount obj1))
			{
				return false;
			}
			// Compares all six properties.
			return obj1.partCountId == partCountId && obj1.partCountTypeId == partCountTypeId && obj1.partCountIdentifier == partCountIdentifier && obj1.partCountDescription == partCountDescription && obj1.partCountColor == partCountColor && obj1.parentPartCountId == parentPartCountId;
		}

		public override int GetHashCode()
		{
			return partCountId.GetHashCode() ^ partCountTypeId.GetHashCode() ^ (partCountIdentifier?.GetHashCode() ?? 0) ^ (partCountDescription?.GetHashCode() ?? 0) ^ (partCountDescription?.GetHashCode() ?? 0) ^ partCountColor.GetHashCode() ^ parentPartCountId.GetHashCode();
		}

		public object Clone()
		{
			// Shallow copy. The two strings are immutable, so the copy is independent.
			return MemberwiseClone();
		}
	}
    /// <summary>
    /// Plain shape with no table attribute. It joins an equipmentId to the PartCount fields and
    /// adds a statusId held as a short.
    /// </summary>
    public class PartCountData
    {
        public int equipmentId { get; set; }

        public int partCountId { get; set; }

        public int partCountTypeId { get; set; }

        public string partCountIdentifier { get; set; }

        public string partCountDescription { get; set; }

        public int partCountColor { get; set; }

        public int parentPartCountId { get; set; }

        public short statusId { get; set; }
    }
    /// <summary>
    /// Plain event shape with no table attribute. It identifies the part by the integer
    /// partNumberId rather than by a part number string.
    /// </summary>
    public class CurrentEquipmentPartCountEvent
    {
        public int equipmentId { get; set; }

        public int partNumberId { get; set; }

        public int partCountId { get; set; }

        public int quantity { get; set; }

        public DateTime timeStamp { get; set; }

        public int partCountTypeId { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is CurrentEquipmentPartCountEvent obj1))
            {
                return false;
            }
            // Compares equipmentId, partNumberId, partCountId, quantity and timeStamp.
            // partCountTypeId is not among them.
            return obj1.equipmentId == equipmentId && obj1.partNumberId == partNumberId && obj1.partCountId == partCountId && obj1.quantity == quantity && obj1.timeStamp == timeStamp;
        }

        public override int GetHashCode()
        {
            return equipmentId.GetHashCode() ^ partNumberId.GetHashCode() ^ partCountId.GetHashCode() ^ quantity.GetHashCode() ^ quantity.GetHashCode() ^ timeStamp.GetHashCode();
        }
    }
    /// <summary>
    /// Plain shape with no table attribute. Its id is a long, and the name is carried as a resource
    /// key string.
    /// </summary>
    public class PartCountTypeData
    {
        public long partCountTypeID { get; set; }

        public string partCountTypeName_resourceKey { get; set; }

        public string incrementIdentifier { get; set; }

        public string decrementIdentifier { get; set; }

        public int color { get; set; }
    }
    /// <summary>
    /// Maps to PartCountGroup, keyed on partCountGroupId.
    /// </summary>
    [Dapper.Table("PartCountGroup")]
    public class PartCountGroup
    {
		[Dapper.Key]
		public int partCountGroupId { get; set; }

		public string partCountGroupName { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is PartCountGroup obj1))
            {
                return false;
            }
            // Equal when both the id and the name match. Two null names count as equal.
            return obj1.partCountGroupId == partCountGroupId && obj1.partCountGroupName == partCountGroupName;
        }

        public override int GetHashCode()
        {
            return partCountGroupId.GetHashCode() ^ (partCountGroupName?.GetHashCode() ?? 0);
        }
    }
    /// <summary>
    /// Maps to PartCountGroupAssignment, a link table between a part count group and an equipment.
    /// </summary>
    [Dapper.Table("PartCountGroupAssignment")]
    public class PartCountGroupAssignment
    {
        public int partCountGroupId { get; set; }

        public int equipmentId { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is PartCountGroupAssignment obj1))
            {
                return false;
            }
            // Equal when both ids match, so duplicate links collapse to one entry in a hashed set.
            return obj1.partCountGroupId == partCountGroupId && obj1.equipmentId == equipmentId;
        }

        public override int GetHashCode()
        {
            return partCountGroupId.GetHashCode() ^ equipmentId.GetHashCode();
        }

        public override string ToString()
        {
            return "PartCountGroupId:" + partCountGroupId.ToString() + " EquipmentId:" + equipmentId.ToString();
        }

    }
    /// <summary>
    /// Maps to PartCountGroup_PartCount, a link table that places a part count in a group.
    /// </summary>
    [Dapper.Table("PartCountGroup_PartCount")]
    public class PartCountGroup_PartCount
    {

        public int partCountGroupId { get; set; }


        public int partCountId { get; set; }
        public override bool Equals(object obj)
        {
            if (!(obj is PartCountGroup_PartCount obj1))
            {
                return false;
            }
            // Equal when both the group id and the part count id match.
            return obj1.partCountGroupId == partCountGroupId && obj1.partCountId == partCountId;
        }

        public override int GetHashCode()
        {
            return partCountGroupId.GetHashCode() ^ partCountId.GetHashCode();
        }

        public override string ToString()
        {
            // Example: group 3 with part count 8 prints "PartCountGroupId:3 PartCountId:8".
            return "PartCountGroupId:" + partCountGroupId.ToString() + " PartCountId:" + partCountId.ToString();
        }
    }
    /// <summary>
    /// Maps to ItemFormat, keyed on a long itemFormatId. itemType and autoAdd are held as shorts.
    /// </summary>
    [Dapper.Table("ItemFormat")]
    public class ItemFormat
    {
		[Dapper.Key]
		public long itemFormatId { get; set; }

		public string itemFormat { get; set; }

		public short itemType { get; set; }

		public short autoAdd { get; set; }

		public string description { get; set; }

		
		public override bool Equals(object obj)
		{
		    if (!(obj is ItemFormat obj1))
			{
				return false;
			}
			// Compares all five properties. Two null strings count as equal.
			return (obj1.itemFormatId == itemFormatId && obj1.itemFormat == itemFormat && obj1.itemType == itemType && obj1.autoAdd == autoAdd && obj1.description == description);
		}

        public override int GetHashCode()
        {
            // XOR of the five field hashes, with 0 used for a null string.
            return (((itemFormatId.GetHashCode() ^ (itemFormat?.GetHashCode() ?? 0)) ^ itemType.GetHashCode()) ^ autoAdd.GetHashCode() ^ (description?.GetHashCode() ?? 0));

        }

    }
    /// <summary>
    /// Maps to ItemIdentifier, keyed on a long itemIdentifierId. It holds an itemType with start
    /// and end identifier strings.
    /// </summary>
    [Dapper.Table("ItemIdentifier")]
    public class ItemIdentifier
    {
		[Dapper.Key]
		public long itemIdentifierId { get; set; }

		public short itemType { get; set; }

		public string identifierStart { get; set; }

		public string identifierEnd { get; set; }

		public override bool Equals(object obj)
		{
		    if (!(obj is ItemIdentifier obj1))
			{
				return false;
			}
			// Compares all four properties. Two null strings count as equal.
			return (obj1.itemIdentifierId == itemIdentifierId && obj1.itemType == itemType && obj1.identifierStart == identifierStart && obj1.identifierEnd == identifierEnd);
		}
        public override int GetHashCode()
        {
            return (((itemIdentifierId.GetHashCode() ^ itemType.GetHashCode()) ^ (identifierStart?.GetHashCode() ?? 0)) ^ (identifierEnd?.GetHashCode() ?? 0));
        }

    }
    /// <summary>
    /// Maps to TMACCurrentStatus, which holds the current text value of one TMACFieldId for one
    /// equipmentId, along with a clientGUID and a timeStamp.
    /// </summary>
    [Dapper.Table("TMACCurrentStatus")]
    public class TMACCurrentStatus
    {
        public int TMACFieldId { get; set; }

        public int equipmentId { get; set; }

        public string value { get; set; }

        public Guid clientGUID { get; set; }

        public DateTime timeStamp { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is TMACCurrentStatus obj1))
            {
                return false;
            }
            // Compares the field id, the equipment id, the value and the timeStamp. clientGUID is
            // not among them.
            return obj1.TMACFieldId == TMACFieldId && obj1.equipmentId == equipmentId && obj1.value == value && obj1.timeStamp == timeStamp;
        }

        public override int GetHashCode()
        {
            return TMACFieldId.GetHashCode() ^ equipmentId.GetHashCode() ^ (value?.GetHashCode() ?? 0) & timeStamp.GetHashCode();
        }
    }

}
