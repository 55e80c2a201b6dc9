using System;

namespace bradeto.Lib.Classes.Chem.Data
{
	/// <summary>
	/// Holds mol\rxn latest save\export date
	/// </summary>
	public class MolRxnFileDate : ICloneable
	{
		/// <summary>
		/// Date of mol\rxn file
		/// </summary>
		internal System.DateTime date;

		/// <summary>
		/// Initializes current date and time
		/// </summary>
		public MolRxnFileDate()
		{
			// A new object is stamped with the local time at creation.
			date = System.DateTime.Now;
		}

		/// <summary>
		/// Date of mol\rxn file
		/// </summary>
		public DateTime Date
		{
			get
			{
				return date;
			}
			set
			{
				date = value;
			}
		}

		/// <summary>
		/// Parses date string of old 1.0 file format and sets it to date
		/// </summary>
		/// <param name="date">Old mol\rxn format date</param>
		/// <remarks>
		/// Format: MMDDYYHHMM
		/// 0610991125
		/// 06 10 99 11 25
		///</remarks>
		public bool ParseOldMolRxnFileData( string date )
		{
			// A malformed number, an out-of-range date or null input all return false and leave
			// date unchanged.
			try
			{
				// Input shorter than 10 characters is rejected, and characters past the tenth are
				// ignored.
				if ( date.Length < 10 )
				{
					return false;
				}

				int month = int.Parse( date.Substring( 0, 2 ) );
				int day = int.Parse( date.Substring( 2, 2 ) );
				int year = int.Parse( date.Substring( 4, 2 ) );

				// Two-digit years below 60 map to 20xx and the rest to 19xx. For example, 99 gives
				// 1999 and 05 gives 2005.
				if ( year < 60 )
				{
					year += 2000;
				}
				else
				{
					year += 1900;
				}

				int hour = int.Parse( date.Substring( 6, 2 ) );
				int min = int.Parse( date.Substring( 8, 2 ) );

				this.date = new DateTime( year, month, day, hour, min, 0 );
			}
			catch ( System.Exception )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Parses date string of old 2.0 file format and sets it to date
		/// </summary>
		/// <param name="date">New MOL\RXN format date</param>
		/// <remarks>
		/// Format MMDDYYYYHHMM
		/// 061019992211
		/// 06 10 1999 22 11
		///</remarks>
		public bool ParseNewMolRxnFileData( string date )
		{
			try
			{
				// Input shorter than 12 characters is rejected, and characters past the twelfth
				// are ignored.
				if ( date.Length < 12 )
				{
					return false;
				}

				int month = int.Parse( date.Substring( 0, 2 ) );
				int day = int.Parse( date.Substring( 2, 2 ) );
				int year = int.Parse( date.Substring( 4, 4 ) );

				int hour = int.Parse( date.Substring( 8, 2 ) );
				int min = int.Parse( date.Substring( 10, 2 ) );

				this.date = new DateTime( year, month, day, hour, min, 0 );
			}
			catch ( System.Exception )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Old MOL\RXN file date
		/// </summary>
		public string OldMolRxnFileData
		{
			get
			{
				//	Format MMDDYYHHMM
				return date.ToString( "MMddyyHHmm" );
			}
		}

		/// <summary>
		/// New MOL\RXN file date
		/// </summary>
		public string NewMolRxnFileData
		{
			get
			{
				//	Format MMDDYYYYHHMM
				return date.ToString( "MMddyyyyHHmm" );
			}
		}

		/// <summary>
		/// Copy current date object
		/// </summary>
		/// <returns>Copy of date object</returns>
		#region ICloneable Members

		public virtual Object Clone()
		{
			MolRxnFileDate mfd = new MolRxnFileDate();
			mfd.date = date;
			return mfd;
		}

		#endregion
	}
}
