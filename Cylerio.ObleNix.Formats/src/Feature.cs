/*
 * Plain data holders, where CBFeature pairs a display name with a Feature, and ToString returns
 * only that name.
 */
namespace Cylerio.ObleNix.Formats
{
	public class Feature
	{
		public int ID;
		public bool Required;
		public bool All;

		public Feature()
		{
		}
	}

	public class CBFeature
	{
		public string Name;
		public Feature Feature;

		public override string ToString()
		{
			return Name;
		}

		public CBFeature()
		{
		}
	}
}
