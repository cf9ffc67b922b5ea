/*
 * Polls all equipment on a five-second timer, finds each machine whose current shift-hour start
 * has changed since the last pass, and hands those changes to the equipment database to start a
 * new time period. OnStart creates the database objects and the timer. Each tick tunes the part
 * counts, then compares shift starts against the values kept in PreviousEquipmentData. OnStop and
 * Dispose stop the timer.
 */
using Elleza.IXRORIO.Service.DXDB;
using Elleza.IXRORIO.Service.DXDB.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Elleza.IXRORIO.Service.DXService.TimePeriod
{
	public class TimePeriodService : IDisposable
	{
		/// <summary>
		/// Timer callback delegate
		/// </summary>
		private TimerCallback m_timerCallBack;

		/// <summary>
		/// System timer thread
		/// </summary>
		private Timer m_timerThread;

		/// <summary>
		/// The equipment db
		/// </summary>
		EquipmentDB m_equipmentDB;

		/// <summary>
		/// The parts db
		/// </summary>
		PartsDB m_partsDB;

		public int nDelayAttemps;
		private bool m_bDisposed;
		private readonly object m_workerLock = new object();

		public List<PPHDowntimeSum> EquipsToUpdate { get; set; }

		public Dictionary<int, DateTime> PreviousEquipmentData { get; set; }

		public void OnStart()
		{
			try
			{
				m_equipmentDB = new EquipmentDB();
				m_partsDB = new PartsDB();

				long intervalMillisec = 5000;

				m_timerCallBack = WorkerFunction;
				m_timerThread = new Timer(m_timerCallBack, null, 0, intervalMillisec);
			}
			catch (Exception ex)
			{
				Elleza.DX.Common.Logging.DXLogger.Exception(ex, "");
			}
		}

		private void WorkerFunction(object State)
		{
			// Counts rather than works while the counter is 0 to 3. The first tick fires at once
			// and the rest come 5000 ms apart, so work first runs on the fifth tick, about 20
			// seconds after OnStart.
			if (nDelayAttemps <= 3)
			{
				nDelayAttemps++;
				return;
			}

			// Does not wait for the lock. A tick that overlaps a still-running pass is dropped,
			// not queued.
			if (!Monitor.TryEnter(m_workerLock))
			{
				return;
			}

			try
			{
				if (PreviousEquipmentData == null)
				{
					PreviousEquipmentData = new Dictionary<int, DateTime>();
				}
				TuneUpEquipmentPartCount();
				ProcessNewPartStarts(DateTimeOffset.Now);
				if(EquipsToUpdate != null && EquipsToUpdate.Any())
				{
					PPHTimePeriodStart(EquipsToUpdate);
				}
			}
			catch (Exception ex)
			{
				Elleza.DX.Common.Logging.DXLogger.Exception(ex, "");
			}
			finally
			{
				Monitor.Exit(m_workerLock);
			}
		}


		private void TuneUpEquipmentPartCount()
		{
			m_equipmentDB.TuneupCurrentEquipmentPartCount();
		}

		public void ProcessNewPartStarts(DateTimeOffset dxServiceNow)
		{
			// Adding Shiftstart Dates.
			var equips = GetAllEquipment();
			// The list is replaced on every call, so it holds only the changes found in this pass.
			EquipsToUpdate = new List<PPHDowntimeSum>();
			if(equips.Count > 0)
			{
				foreach (Equipment equipment in equips)
				{
					DateTime timeStamp = dxServiceNow.DateTime;
					ShiftHour shiftHour = GetEquipmentCurrentShiftHour(equipment.equipmentID, timeStamp);

					DateTime startDate;
					if(shiftHour != null && shiftHour.startTime != null)
					{
						startDate = (DateTime)shiftHour.startTime;
					}
					else 
					{
						// With no shift hour or start time, midnight of the service date stands in
						// as the period start.
						startDate = dxServiceNow.Date;
					}

					// The first time an equipment is seen, only its start is recorded and nothing
					// is reported. Later, for example with 06:00 remembered and a shift now
					// starting at 07:00, it stores 07:00 and queues an update.
					if (!PreviousEquipmentData.ContainsKey(equipment.equipmentID))
					{
						PreviousEquipmentData.Add(equipment.equipmentID, startDate);
					}
					else if (startDate != PreviousEquipmentData[equipment.equipmentID])
					{
						PreviousEquipmentData[equipment.equipmentID] = startDate;
						EquipsToUpdate.Add(new PPHDowntimeSum { equipmentId = equipment.equipmentID, statusTime = startDate });
					}

				}
			}
		}

		/// <summary>
		/// Virtual so a subclass can replace this database lookup.
		/// </summary>
		public virtual ShiftHour GetEquipmentCurrentShiftHour(int p_equipmentId, DateTime p_dxServiceNow)
		{
			return m_equipmentDB.GetEquipmentCurrentShiftHour(p_equipmentId, p_dxServiceNow);
		}

		public virtual List<Equipment> GetAllEquipment()
		{
			return m_equipmentDB.GetAllEquipment();
		}

		public virtual void PPHTimePeriodStart(List<PPHDowntimeSum> p_equipsToUpdate)
		{
			m_equipmentDB.PPHTimePeriodStart(p_equipsToUpdate);
		}
		public virtual List<PPHDowntimeSum> GetAllPPHDowntimeSums()
		{
			return m_equipmentDB.GetAllPPHDowntimeSums();
		}



		public void OnStop()
		{
			try
			{
                // If OnStart did not create the timer, the exception is logged rather than thrown.
                m_timerThread.Dispose();
            }
			catch (Exception ex) 
			{
				Elleza.DX.Common.Logging.DXLogger.Exception(ex, "");
			}
		}


		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool p_bDisposing)
		{
			// Only the first call does work. Errors from OnStop are ignored here.
			if (!m_bDisposed)
			{
				if (p_bDisposing)
				{
					try
					{
						OnStop();
					}
					catch
					{ }
				}
				m_bDisposed = true;
			}
		}
	}
}
