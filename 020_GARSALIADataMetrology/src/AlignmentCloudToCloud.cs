/*
 * Alignment behavior for cloud-to-cloud alignment. The public constructor attaches a fresh
 * AlignmentCloudToCloudSettings, and the serializer constructor sets nothing itself.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.CloudOperations;
using GARSALIA.Meshing;
using System.Collections.Concurrent;
using GARSALIA.CADAlignment;
using GARSALIA.Fitting;

namespace GARSALIA.Data.Metrology
{
	[Blur("AlignmentCloudToCloud", 0)]
	public class AlignmentCloudToCloud : AlignmentBehavior
	{
		public override string DescriptiveName
		{
			get
			{
				return Strings.Cloud_to_Cloud_Alignment;
			}
		}

		/// <param name="s">Serializer to read from</param>
		protected AlignmentCloudToCloud(BlurSerializer s) : base(s)
		{
		}

		/// <summary>
		/// Used by forms to create a default operation
		/// </summary>
		public AlignmentCloudToCloud()
		{
			Settings = new AlignmentCloudToCloudSettings();
		}

		/// <summary>
		/// This is a direct cast, so it throws if Settings has been replaced with a different
		/// settings type.
		/// </summary>
		public AlignmentCloudToCloudSettings TypedSettings => (AlignmentCloudToCloudSettings)Settings;
	}
}
