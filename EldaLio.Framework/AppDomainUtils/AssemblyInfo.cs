using System;

namespace AppDomainUtils
{
	[Serializable]
	public class AssemblyInfo : System.MarshalByRefObject, System.IEquatable<AssemblyInfo>
	{
		#region [ Private Member ]
		private string fullyQualifiedName;
		private string displayName;
		private string path;
		private System.Version version;
		private bool inGac;
		#endregion
		#region [ Properties ]
		/// <summary>
		/// returns the fully qualified assembly name
		/// CAUTION: this member is also used as the identifying member for equals
		/// </summary>
		public string FullyQualifiedName
		{
			get
			{
				return fullyQualifiedName;
			}
		}
		/// <summary>
		/// returns the display name of the name
		/// </summary>
		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}
		/// <summary>
		/// get the fully qualified path name to the source where the assembly was loaded from
		/// </summary>
		public string Path
		{
			get
			{
				return path;
			}
		}
		/// <summary>
		/// gets the version number for the assembly
		/// </summary>
		public Version Version
		{
			get
			{
				return version;
			}
		}
		/// <summary>
		/// gets/sets a value indicating whether the assembly is within the global assemblycache or not
		/// </summary>
		public bool InGac
		{
			get
			{
				return inGac;
			}
			set
			{
				inGac = value;
			}
		}
		#endregion
		#region [ Constructor ]
		/// <summary>
		/// getts an Instance of a <see cref="AssemblyInfo"/> from another instance
		/// </summary>
		public AssemblyInfo(AssemblyInfo pAssemblyInfo)
		{
			if (pAssemblyInfo == null)
			{
				throw new ArgumentNullException("pAssemblyInfo");
			}
			this.fullyQualifiedName = pAssemblyInfo.FullyQualifiedName;
			this.displayName = pAssemblyInfo.DisplayName;
			this.path = pAssemblyInfo.Path;
			this.version = pAssemblyInfo.Version;
			this.InGac = pAssemblyInfo.InGac;
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public AssemblyInfo(string pFullyQualifiedName, string pDisplayName, string pPath, System.Version pVersion, bool pInGac)
		{
			if (string.IsNullOrEmpty(pDisplayName))
			{
				throw new System.ArgumentNullException("pDisplayName");
			}
			if (string.IsNullOrEmpty(pFullyQualifiedName))
			{
				throw new System.ArgumentNullException("pFullyQualifiedName");
			}
			if (string.IsNullOrEmpty(pPath))
			{
				throw new System.ArgumentNullException("pPath");
			}
			if (pVersion == null)
			{
				throw new System.ArgumentNullException("pVersion");
			}
			this.fullyQualifiedName = pFullyQualifiedName;
			this.displayName = pDisplayName;
			this.path = pPath;
			this.version = pVersion;
			this.InGac = pInGac;
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public AssemblyInfo(System.Reflection.Assembly pAssembly)
		{
			if (pAssembly == null)
			{
				throw new System.ArgumentNullException("pAssemblyName");
			}
			System.Reflection.AssemblyName tAssemblyName = pAssembly.GetName();
			this.fullyQualifiedName = pAssembly.FullName;
			this.displayName = tAssemblyName.Name;
			this.path = pAssembly.EscapedCodeBase;
			this.version = tAssemblyName.Version;
			this.inGac = pAssembly.GlobalAssemblyCache;
		}
		#endregion
		#region [ Methods ]
		public override string ToString()
		{
			return ("qualname:" + this.fullyQualifiedName); 
		}
		#endregion
		#region IEquatable<AssemblyInfo> Members

		public bool Equals(AssemblyInfo other)
		{
			return other.fullyQualifiedName == this.fullyQualifiedName;
		}

		#endregion
	}
}
