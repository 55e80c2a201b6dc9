using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using Cd =System.Collections.Generic;

using bradeto.Lib.Controls.ChemEdit.Storing;
using bradeto.Lib.Controls.ChemEdit.Shapes;
using bradeto.Lib.Classes.Math.Math2D;
using PointF = bradeto.Lib.Classes.Math.Math2D.PointF;

namespace bradeto.Lib.Controls.ChemEdit.ObjectData
{
	/// <summary> 
	/// The abstract class AbstractObjectData containes data that represent a 
	/// sketched object. For example there are subclasses derived from this 
	/// class that contains the data of an atom (AtomData) or of a bond (BondData).
	/// the class contains:
	/// ClassVariables
	///		MaxPos/MinPos
	///		
	///	Properties
	///		MainObjectType
	///		Color
	///		HandleCount  : Gets the count of the handles
	///		
	///	Methods
	///		SetHandlePosition/ GetHandlePosition - managing the handles
	///
	/// CenterDistance  : calculates the current distance from a point to the object
	/// Transform		   : allows various transformations of the objects
	/// MoveBy			   : moves the object by a vector
	/// ObjectDataChanged: event will be fired when the data of the object changes
	///		
	/// </summary>
	public abstract class AbstractObjectData
	{
		#region Lokale Variabeln

		/// <summary>
		/// Positions are kept within ±100000000 on both axes. ClampPoint enforces this range.
		/// </summary>
		protected const float MinPos = -100000000;
		protected const float MaxPos = +100000000;

		private Color color = Color.Empty;

		#endregion Lokale Variablen

		#region Konstruktoren

		protected AbstractObjectData()
		{
		}

		#endregion Konstruktoren

		#region Properties

		[Browsable(false)]
		public abstract MainObjectTypes MainObjectType{get;}
		[Browsable(false)]
		[DefaultValue(typeof(Color), "")]
		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
				// Raised on every assignment, even when the new color equals the old one.
				OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
			}
		}



		[Description("The Color.")]
		[Category ("Appearance")]
		public ColorData DataColor
		{
			get 
			{
				// A fresh wrapper is returned on each read, so changing its Color does not alter
				// this object. Assign DataColor again to apply the change.
				return new ColorData(color);
			}
			set
			{
				// A null value clears the color to Color.Empty.
				if (value == null)
					Color = Color.Empty;
				else
					Color = value.Color;
			}
		}

		#endregion Properties

		#region Local events

		internal event ObjectDataChangedEventHandler ObjectDataChanged;

		/// <summary>
		/// Diese Methode verteilt die eingehenden Events wieder nach 
		/// außen - genutzt von den Handlern für Location-Changes.
		/// </summary>
		internal virtual void OnObjectDataChanged(ObjectDataChangedEventArgs e)
		{
			if (ObjectDataChanged != null)
				ObjectDataChanged(this, e );
		}

		internal virtual void OnObjectDataChanged()
		{
			OnObjectDataChanged(new ObjectDataChangedEventArgs(this));
		}

		#endregion Events

		#region lokale Methoden

		internal abstract int HandleCount {get; }
		internal abstract PointF GetHandlePosition(int index);
		internal abstract void SetHandlePosition(int index,PointF p);

		internal virtual void Write(ObjectDataWriter output)
		{
			// The flag is needed because Color.Empty cannot be told apart from a real color by its
			// ARGB value alone. When the color is empty, no int is written.
			bool hasColor = !this.Color.IsEmpty;
			output.WriteBool(hasColor);
			if (hasColor)
			{
				output.WriteInt(this.Color.ToArgb());
			}
		}
		internal virtual void Read(ObjectDataReader input)
		{
			// Read must consume the same bool-then-optional-int sequence that Write produced.
			bool hasColor = input.ReadBool();

			if (hasColor)
				this.Color = Color.FromArgb(input.ReadInt());
			else
				this.Color = Color.Empty;
		}
		internal virtual bool CanBeRotated
		{
			get
			{
				return true;
			}
		}
		internal virtual bool CanBeScaled
		{
			get
			{
				return true;
			}
		}
		internal virtual void Transform(TransformationF tm)
		{
		}
		internal void MoveBy(VectorF v)
		{
			TransformationF tm = new TransformationF();
			tm.Translate(v);
			// The base Transform does nothing, so a subclass that does not override it will not
			// move.
			Transform(tm);
		}

		internal abstract float CenterDistance(PointF p);
		internal abstract bool IsContainedIn(IEdgeShaped shape);
		#endregion Methoden

		internal virtual void ObjectDataReferenceChanged(object sender,
			ObjectDataReferenceChangedEventArgs e)
		{
		}
		
		#region Serialization



		internal virtual Cd.ICollection<AbstractObjectData> ConnectedObjects
		{
			get
			{
				return new Cd.List<AbstractObjectData>();
			}
		}
		internal virtual Cd.ICollection<AbstractObjectData> DependsOn
		{
			get
			{
				return new Cd.List<AbstractObjectData>();
			}
		}
		internal virtual int DependencyLevel
		{
			get
			{
				return 0;
			}
		}

		#region Copying


		/// <summary>
		/// Copies the object by writing it out and reading it back, so the copy holds only what
		/// Write persists.
		/// </summary>
		public object Clone()
		{
			MemoryStream s = new MemoryStream();
            
			StreamWriter sw = new StreamWriter(s);

			ObjectDataWriter odw = new ObjectDataWriter(sw);
			odw.WriteObject(this);

			// Closing the writer flushes its buffered text into s before the buffer is read back.
			sw.Close();

			MemoryStream s2 = new MemoryStream(s.GetBuffer());

			StreamReader sr = new StreamReader(s2);

			ObjectDataReader odr = new ObjectDataReader(sr);
			AbstractObjectData result;
			result = odr.ReadObject();

			sr.Close();

			// Subclasses get the original here to fix up whatever the round trip does not carry
			// over.
			result.AfterClone(this);
			return result;
		}
		internal virtual void AfterClone(AbstractObjectData OldObject)
		{
		}
		#endregion Copying
		#endregion Persistence

		internal virtual bool ContentEquals(AbstractObjectData obj)
		{
			// Only objects of exactly the same runtime type compare as equal.
			if ((obj == null) || GetType() != obj.GetType())
				return false;
			return Color.Equals(obj.Color);
		}

		public class ColorData
		{
			private Color color;
			public ColorData(Color color)
			{
				this.color = color;
			}

			public Color Color
			{
				get { return color; }
				set { color = value; }
			}
			public override bool Equals(object obj)
			{
				if (obj is ColorData)
					return ((ColorData)obj).Color.Equals(Color);
				return base.Equals(obj);
			}
			public override int GetHashCode()
			{
				return Color.GetHashCode();
			}
		}
		/// <summary>
		/// Each axis is clamped on its own. For example, (2e8, -5) becomes (1e8, -5). NaN fails
		/// both comparisons and passes through unchanged.
		/// </summary>
		protected PointF ClampPoint(PointF p)
		{
			float px = p.X;
			if (px < MinPos) 
				px = MinPos;
			if (px > MaxPos) 
				px = MaxPos;
			
			float py = p.Y;
			if (py < MinPos) 
				py = MinPos;
			if (py > MaxPos) 
				py = MaxPos;
			
			return 
				new PointF(px,py);
		}
		internal virtual bool ProvidesPositions
		{
			get
			{
				return false;
			}
		}
		internal virtual PointF TopLeftPosition
		{
			get
			{
				return PointF.Null;
			}
		}
		internal virtual PointF BottomRightPosition
		{
			get
			{
				return PointF.Null;
			}
		}
	}
}
