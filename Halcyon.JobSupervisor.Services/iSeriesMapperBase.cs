using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Data;
using Halcyon.Data;
using Halcyon.Data.Entities;
using Halcyon.Data.Mappers;
using Halcyon.Data.Utils;

namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// Base for the host mappers: adds parsers for the host's date, time and duration strings, each
	/// of which returns MinValue on blank, "*NOMAX" or unparseable input instead of throwing.
	/// </summary>
	public abstract class iSeriesMapperBase<TEntity, TParameter> : MapperBase<TEntity, TParameter> where TEntity : EntityBase, new()
		where TParameter : System.Data.Common.DbParameter, new()
	{
		/// <summary>
		/// Information about the current iSeries system
		/// </summary>
		private TimeSpan iSeriesTimeOffset;

		#region Date and Time Parsers
		/// <summary>
		/// Offset of the host clock from UTC; only used to pick a matching time zone below.
		/// </summary>
		public TimeSpan iSeriesOffset
		{
			get { return iSeriesTimeOffset; }
			set { iSeriesTimeOffset = value; }
		}

		/// <summary>
		/// Locate a TimeZone on this system for the current iSeries offset
		/// </summary>
		protected TimeZoneInfo iSeriesTimeZone
		{
			get
			{
				ReadOnlyCollection<TimeZoneInfo> allTimeZones = TimeZoneInfo.GetSystemTimeZones();
				foreach (TimeZoneInfo info in allTimeZones)
				{
					// The first zone whose base offset equals the host offset wins, so zones
					// sharing an offset resolve in the order the system lists them, and daylight
					// rules of the chosen zone are not checked against the host.
					if (info.BaseUtcOffset.CompareTo(iSeriesOffset) == 0)
						return info;
				}
				// Falls back to this machine's zone when no offset matches.
				return TimeZoneInfo.Local;
			}
		}

		/// <summary>
		/// Parses an iSeries '*CYMD' formatted date
		/// </summary>
		/// <param name="date">The date string</param>
		/// <returns>A corresponding DateTime object</returns>
		public static DateTime parseiSeriesDate(String date)
		{
			return parseiSeriesDateTime(date, "");
		}

		/// <summary>
		/// Parses an iSeries '*CYMD' formatted date with a corresponding '*HMS' time.  
		/// </summary>
		/// <param name="record">An iSeries stored procedure response record, including fields for date and time</param>
		/// <param name="dateFieldOffset">The index of the date field</param>
		/// <param name="timeFieldOffset">The index of the time field</param>
		/// <returns></returns>
		public static DateTime parseiSeriesDateTime(IDataRecord record, int dateFieldOffset, int timeFieldOffset)
		{
			return parseiSeriesDateTime(Converters.GetString(record, dateFieldOffset), Converters.GetString(record, timeFieldOffset));
		}

		/// <summary>
		/// Parses separate iSeries *CYMD '(8-digit)' and *HMS formatted strings
		/// </summary>
		/// <param name="date">The iSeries date value</param>
		/// <param name="time">the iSeries time value</param>
		/// <returns></returns>
		public static DateTime parseiSeriesDateTime(string date, string time)
		{
			// "0" and "*NOMAX" both mean no date, so callers see DateTime.MinValue rather than a
			// parse failure.
			if (String.IsNullOrEmpty(date) || date.ToUpper() == "*NOMAX" || date == "0")
				return DateTime.MinValue;

			// Restores leading zeros the host drops, e.g. "93000" becomes "093000" for 09:30:00;
			// an empty time becomes "000000", so a date alone parses as midnight.
			if (time.Length < 6)
				time = time.PadLeft(6, '0');

			DateTime result;
			// Expects an eight-digit date; 20240315 with 093000 gives 15 March 09:30:00.
			if (DateTime.TryParseExact(date + " " + time, "yyyyMMdd HHmmss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
				return result;
			else
			{
				System.Diagnostics.Debug.Fail(String.Format("Unable to parse iSeries date-time: {0} {1}", date, time));
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Parses an '*HMS' ISeries time value
		/// </summary>
		/// <param name="record">An iSeries stored procedure response recors, including a field for time</param>
		/// <param name="timeFieldOffset">The index of the time field</param>
		/// <returns></returns>
		public static DateTime parseiSeriesTime(IDataRecord record, int timeFieldOffset)
		{
			// The host drops an *HMS value's leading zeros; restoring all six keeps "1500" at
			// 00:15:00 instead of reading it as *HM.
			return parseiSeriesTime(Converters.GetString(record, timeFieldOffset).PadLeft(6, '0'));
		}

		/// <summary>
		/// Parses an '*HM' or '*HMS' ISeries time value
		/// </summary>
		/// <param name="time">The iSeries time string</param>
		/// <returns></returns>
		public static DateTime parseiSeriesTime(string time)
		{
			// Unlike the date parser, "0" is not treated as empty here; it pads to "0000" and
			// parses as midnight.
			if (String.IsNullOrEmpty(time) || time.ToUpper() == "*NOMAX")
				return DateTime.MinValue;

			// check for leading zeros
			time = time.PadLeft(4, '0');

			DateTime result;
			// Tries the four-digit form first, so "930" becomes "0930" and parses as 09:30.
			if (DateTime.TryParseExact(time, "HHmm", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
			{
				return result;
			}
			else
			{
				// in the event this is formatted *HMS, try again
				if (time.Length > 4 || Convert.ToUInt32(time) > 2359)
				{
					time = time.PadLeft(6, '0');
					if (DateTime.TryParseExact(time, "HHmmss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
					{
						return result;
					}
				}
				// well, we've tried out best - don't hurt anyone's feelings by throwing the exception 
				System.Diagnostics.Debug.Fail(String.Format("Unable to parse iSeries time: {0}", time));
				// Callers must treat MinValue as "no time"; the failure only surfaces in debug
				// builds.
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Parses an '*HMS' ISeries time value into a TimeSpan
		/// </summary>
		/// <param name="record">An iSeries stored procedure response recors, including a field for time</param>
		/// <param name="timeFieldOffset">The index of the time field</param>
		/// <returns></returns>
		public static TimeSpan parseiSeriesTimeSpan(IDataRecord record, int timeFieldOffset)
		{
			// As for parseiSeriesTime: "130" is 1 minute 30 seconds, not 1 hour 30 minutes.
			return parseiSeriesTimeSpan(Converters.GetString(record, timeFieldOffset).PadLeft(6, '0'));
		}

		/// <summary>
		/// Parses an '*HM' or '*HMS' ISeries time value into a TimeSpan
		/// </summary>
		/// <param name="timeSpan">The iSeries time string</param>
		/// <returns></returns>
		public static TimeSpan parseiSeriesTimeSpan(string timeSpan)
		{
			// "0" counts as no duration and returns TimeSpan.MinValue, so a zero interval cannot
			// be told apart from a missing one.
			if (String.IsNullOrEmpty(timeSpan) || timeSpan.ToUpper() == "*NOMAX" || timeSpan == "0")
				return TimeSpan.MinValue;

			// check for leading zeros
			timeSpan = timeSpan.PadLeft(4, '0');

			TimeSpan result;
			// "130" pads to "0130" and gives 1 hour 30 minutes; six digits such as "013000" fail
			// here and go to the *HMS retry.
			if (TimeSpan.TryParseExact(timeSpan, "hhmm", CultureInfo.CurrentCulture, TimeSpanStyles.None, out result))
				return result;
			else
			{
				// in the event this is formatted *HMS, try again
				if (timeSpan.Length > 4 || Convert.ToUInt32(timeSpan) > 2359)
				{
					timeSpan = timeSpan.PadLeft(6, '0');
					if (TimeSpan.TryParseExact(timeSpan, "hhmmss", CultureInfo.CurrentCulture, TimeSpanStyles.None, out result))
						return result;
				}
				// well, we've tried our best - don't hurt anyone's feelings by throwing the exception 
				System.Diagnostics.Debug.Fail(String.Format("Unable to parse iSeries timeSpan: {0}", timeSpan));
				return TimeSpan.MinValue;
			}
		}
		#endregion
	}
}
