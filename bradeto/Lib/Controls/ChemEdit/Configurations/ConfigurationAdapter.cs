namespace bradeto.Lib.Controls.ChemEdit.Configurations
{
/// <summary>
/// SetConvert is the inverse of GetConvert: one converts a drawing size to points, the other
/// converts points back.
/// </summary>
internal interface IConverter
{
     float GetConvert(float size);
     float SetConvert(float size);
}
	/// <summary>
	/// Helper class for converting the size of graphic units
	/// </summary>
	internal abstract class ConfigurationAdapter
	{		
		/// <summary>
		/// Every conversion is delegated to this converter; the adapter keeps no scale of its own.
		/// </summary>
		private IConverter converter;

		protected ConfigurationAdapter(IConverter converter)
		{
			
			this.converter = converter;
		}

		/// <summary>
		/// Converts to point
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		protected float GetConvert(float size) 
		{
			return this.converter.GetConvert(size);
		}

		/// <summary>
		/// Converts from point
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		protected float SetConvert(float size) 
		{
			return this.converter.SetConvert(size);
		}
	}
}
