namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Configuration info for a sketch.
	/// </summary>
	[Serializable]
	public class SketchConfiguration : ICloneable
	{
		/// <summary>
		/// Every child starts non-null. The setters also accept null, and Clone expects non-null
		/// children, so call EnsureChildObjects after assigning or loading.
		/// </summary>
		private AtomConfiguration atomConfiguration = new AtomConfiguration();
		private BondConfiguration bondConfiguration = new BondConfiguration();
		private BracketConfiguration bracketConfiguration = new BracketConfiguration();
		private ReactionConfiguration reactionConfiguration = new ReactionConfiguration();
		private FragmentConfiguration fragmentConfiguration = new FragmentConfiguration();

		/// <summary>
		/// Property which allows to set and get the new atom configurations.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public AtomConfiguration AtomConfiguration
		{
			set
			{
				atomConfiguration = value;
			}
			get
			{
				return atomConfiguration;
			}
		}

		/// <summary>
		/// Property which allows to set and get the new bond configurations.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public BondConfiguration BondConfiguration
		{
			set
			{
				bondConfiguration = value;
			}
			get
			{
				return bondConfiguration;
			}
		}

		/// <summary>
		/// Property which allows to set and get the new bracket configurations.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public BracketConfiguration BracketConfiguration
		{
			set
			{
				bracketConfiguration = value;
			}
			get
			{
				return bracketConfiguration;
			}
		}

		/// <summary>
		/// Property which allows to set and get the new reaction configurations.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ReactionConfiguration ReactionConfiguration
		{
			set
			{
				reactionConfiguration = value;
			}
			get
			{
				return reactionConfiguration;
			}
		}

		/// <summary>
		/// Property which allows to set and get the new fragment configurations.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public FragmentConfiguration FragmentConfiguration
		{
			set
			{
				fragmentConfiguration = value;
			}
			get
			{
				return fragmentConfiguration;
			}
		}

		/// <summary>
		/// Clones a <see cref="SketchConfiguration"/> object.
		/// </summary>
		/// <returns>A dublicate of the actual instance.</returns>
		public object Clone()
		{
			// Each child is cloned rather than shared, so editing the copy's children leaves this
			// instance untouched.
			var result = new SketchConfiguration();
			result.atomConfiguration = (AtomConfiguration)atomConfiguration.Clone();
			result.bondConfiguration = (BondConfiguration)bondConfiguration.Clone();
			result.bracketConfiguration = (BracketConfiguration)bracketConfiguration.Clone();
			result.reactionConfiguration = (ReactionConfiguration)reactionConfiguration.Clone();
			result.fragmentConfiguration = (FragmentConfiguration)fragmentConfiguration.Clone();
			return result;
		}

		/// <summary>
		/// Creates any child configuration object that is null, e.g. after loading
		/// a configuration stored by an older version.
		/// </summary>
		public void EnsureChildObjects()
		{
			// Only missing children are replaced with defaults, and existing settings are kept.
			// Calling this again changes nothing.
			if (atomConfiguration == null)
			{
				atomConfiguration = new AtomConfiguration();
			}
			if (bondConfiguration == null)
			{
				bondConfiguration = new BondConfiguration();
			}
			if (bracketConfiguration == null)
			{
				bracketConfiguration = new BracketConfiguration();
			}
			if (reactionConfiguration == null)
			{
				reactionConfiguration = new ReactionConfiguration();
			}
			if (fragmentConfiguration == null)
			{
				fragmentConfiguration = new FragmentConfiguration();
			}
		}
	}
}
