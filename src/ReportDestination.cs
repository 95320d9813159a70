/*
 * Pairs a destination type with its address list; the list reference is stored as passed, and
 * AddressString joins its entries with ';' for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PDTBL3;
using pdtTek;
using Microsoft.VisualBasic;

namespace RSBL
{
	public class ReportDestination
	{
		public DestinationType Type
		{
			get;
			private set;
		}

		public List<string> AddressList
		{
			get;
			private set;
		}

		private ReportDestination()
		{
		}

		public ReportDestination(DestinationType type, List<string> addressList)
		{
			Type = type;
			AddressList = addressList;
		}

		public string AddressString()
		{
			return string.Join(";", AddressList);
		}
	}
}
