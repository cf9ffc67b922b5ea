/*
 * Pulls TMAC field definitions and current statuses from the REST service and writes them into the
 * local database. SyncDBWithRESTService fetches the fields first, then the statuses, maps each
 * service contract to its DXDB entity and hands each list to TMACDB. Each fetch is bracketed by
 * SQLiteSync timestamp logging.
 */
using System;
using System.Collections.Generic;
using Elleza.DX.Common.Logging;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Service.DXDB;

namespace Elleza.IXRORIO.Service.DXService.RESTClient
{
    public class TMACSync
    {
		public bool SyncDBWithRESTService( bool isFromHeartBeat = false )
		{
			try
			{
				var tmacDB = new TMACDB();
				var timeZoneId = TimeZoneInfo.Local.Id;

				var id = ( new SettingDB() ).GetSettingValue<int>( "DXServiceID", 0 );

				SQLiteSync.LogTimeStampCallStart( "GetAllTMACFields" );
				//// Get TMACFields
				List<TMACField> tmacFields = RestClient.Current.GetAllTMACFields();
				SQLiteSync.LogTimeStampCallEnd( "GetAllTMACFields" );

				// A null field list skips only the field sync; statuses are still fetched and
				// synced afterwards.
				if ( tmacFields != null )
				{
					List<Elleza.IXRORIO.Service.DXDB.Entities.TMACField> dbTMACFields = new List<Elleza.IXRORIO.Service.DXDB.Entities.TMACField>();
					foreach ( TMACField field in tmacFields )
					{
						dbTMACFields.Add( new Elleza.IXRORIO.Service.DXDB.Entities.TMACField()
						{
							TMACFieldId = field.TMACFieldId,
							fieldIdentifier_resourceKey = field.fieldIdentifier_resourceKey
						} );
					}
					tmacDB.SyncTMACFields( dbTMACFields );
				}

				SQLiteSync.LogTimeStampCallStart( "GetAllTMACCurrentStatuses" );
				// Get TMACCurrentStatus
				List<TMACCurrentStatus> tmacCurrentStatuses = RestClient.Current.GetAllTMACCurrentStatuses();
				SQLiteSync.LogTimeStampCallEnd( "GetAllTMACCurrentStatuses" );

				if ( tmacCurrentStatuses != null )
				{

					List<Elleza.IXRORIO.Service.DXDB.Entities.TMACCurrentStatus> dbTMACCurrentStatuses = new List<Elleza.IXRORIO.Service.DXDB.Entities.TMACCurrentStatus>();
					foreach ( TMACCurrentStatus status in tmacCurrentStatuses )
					{
						// Timestamps are converted into the machine's local time zone, captured
						// once above, and stored as a DateTime without its offset.
						dbTMACCurrentStatuses.Add( new Elleza.IXRORIO.Service.DXDB.Entities.TMACCurrentStatus()
						{
							TMACFieldId = status.TMACFieldId,
							equipmentId = status.equipmentId,
							value = status.value,
							timeStamp = TimeHelper.ConvertDateTimeOffsetToTimeZoneId( (status as ADxEvent).timeStamp, timeZoneId ).DateTime
						} );
					}
					tmacDB.SyncTMACCurrentStatuses( dbTMACCurrentStatuses );
				}
				return true;
			}
			catch ( Exception ex )
			{
				// Any exception from a fetch, a mapping or a database sync is logged and reported
				// as false instead of propagating to the caller.
				DXLogger.Exception( ex );
				return false;
			}

		}
	}
}
