/*
 * Describes a weekly or monthly trigger at a fixed hour and minute, and finds the most recent
 * trigger at or before a given time. The constructor rejects day numbers outside the range for the
 * sequence. GetLatestTriggerUpToGivenTime builds a candidate at the start time on the given date
 * and steps it back one day at a time until IsRightTime accepts it.
 */
using System;

namespace RSBL
{
	public class Frequency
	{
		private readonly RepeatInterval repeatInterval;
		private readonly DaySequence daySequence;
		private readonly int dayNumber;
		/// <summary>
		/// Packed as hours*100 + minutes, so 1430 means 14:30; IsRightTime compares and
		/// GetLatestTriggerUpToGivenTime unpacks it this way.
		/// </summary>
		private readonly int startTimeNumber;
		public readonly int id;

		private static bool isDayValid(DaySequence sequence, int day)
		{
			// Week days run 1 to 7 and Month days 1 to 31; zero, negatives and any other sequence
			// are rejected.
			if (day <= 0)
			{
				return false;
			}

			switch (sequence)
			{
				case DaySequence.Week:
					if (day > 7)
					{
						return false;
					}
					break;
				case DaySequence.Month:
					if (day > 31)
					{
						return false;
					}
					break;
				default:
					return false;
			}

			return true;
		}

		public Frequency(int id, RepeatInterval interval, DaySequence sequence, int day, int startTimeNumber)
		{
			if (!isDayValid(sequence, day))
			{
				throw new ArgumentOutOfRangeException(string.Format("day={0} is not valid for sequence={1}", day, sequence));
			}

			this.id = id;
			this.repeatInterval = interval;
			this.daySequence = sequence;
			this.dayNumber = day;
			this.startTimeNumber = startTimeNumber;
		}

		private bool IsRightTime(DateTime givenTime)
		{
			int hh = givenTime.Hour;
			int mm = givenTime.Minute;
			int hhmm = hh * 100 + mm;

			if (startTimeNumber != hhmm) // wrong time
			{
				return false;
			}

			switch (daySequence)
			{
				case DaySequence.Week:
					// Sunday is mapped to 7 so weeks run Monday=1 to Sunday=7, and a Week
					// dayNumber of 7 matches Sunday.
					DayOfWeek dateDay = givenTime.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday + 1 : givenTime.DayOfWeek;
					return (int)dateDay == dayNumber;
				case DaySequence.Month:
					int daysInMonth = DateTime.DaysInMonth(givenTime.Year, givenTime.Month);
					// Days past the month's end clamp to its last day, so day 31 in a 30-day month
					// triggers on the 30th.
					int trueDay = Math.Min(dayNumber, daysInMonth);
					return givenTime.Day == trueDay;
				default:
					return false;
			}
		}

		public DateTime GetLatestTriggerUpToGivenTime(DateTime givenTime)
		{
			DateTime result = new DateTime(givenTime.Year, givenTime.Month, givenTime.Day, startTimeNumber / 100, startTimeNumber % 100, 0);

			while (result > givenTime || !IsRightTime(result))
			{
				result = result.AddDays(-1.0);
				// The 32-day limit covers a full monthly cycle; if no candidate matches by then,
				// ApplicationException is thrown.
				if ((givenTime - result) > TimeSpan.FromDays(32))
				{
					throw new ApplicationException("Implementation error. Trigger time not found  after 32 iterations");
				}
			}

			return result;
		}
	}
}
