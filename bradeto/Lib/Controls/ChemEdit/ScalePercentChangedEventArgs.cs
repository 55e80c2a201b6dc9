using System;

namespace bradeto.Lib.Controls.ChemEdit
{
	/// <summary>
	/// Carries the new scale percent together with an Accept flag that event handlers may change.
	/// </summary>
	public class ScalePercentChangedEventArgs : EventArgs
	{
		bool accept;
		float scalePercent;

		#region Properties
		
		#region Public
		
		/// <summary>
		/// Gets or Sets the Value of the 'Accept' property, 
		/// deciding wether or not the event will be handled. 
		/// </summary>
		/// <value>
		/// A boolean value, influencing the event handling of the 
		/// 'ScalePercentChanged' event.
		/// </value>
		public bool Accept
		{
			get{return accept;}
			set{accept = value;}
		}

		/// <summary>
		/// Gets or Sets the Value of the 'ScalePercent' property.
		/// </summary>
		/// <value>
		/// A float value, containing a scale percent in a valid range.
		/// </value>
		public float ScalePercent
		{
			get{return scalePercent;}
			set{scalePercent = value;}
		}
		#endregion
		#endregion
		
		#region Constructor & Destructor
		
		#region Public
		
		/// <summary>
		/// Initializes a new instance of the
		/// ScalePercentChangedEventArgs class.
		/// </summary>
		/// <param name="scalePercent">
		/// The new scale percent. 
		/// </param>
		public ScalePercentChangedEventArgs(float scalePercent) : base() 
		{
			// Accept starts as true, so it stays true unless some handler sets it to false.
			accept = true;
			this.scalePercent = scalePercent;
		}
		
		#endregion
		#endregion
	}
}
