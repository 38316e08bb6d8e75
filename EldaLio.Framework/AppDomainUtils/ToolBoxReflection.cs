/*
 * Lists the web controls in an assembly file that can go in a toolbox, with each control's name,
 * full name, assembly name and icon bytes. GetControls creates a throwaway AppDomain named
 * "tempDomain", the same friendly name that IntelligentAssemblyLoading.LoadProxy checks for. It
 * creates an instance of this class there and calls InternalGetControls across the boundary, so
 * the scanned assembly loads only into that domain and is released when the domain is unloaded.
 * Results are cached per path in the calling domain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace AppDomainUtils
{
	public class ToolBoxReflection : MarshalByRefObject
	{
		/// <summary>
		/// Serializable so the scan results are copied back out of the temporary domain; TypeBitmap
		/// is either PNG bytes or an empty array.
		/// </summary>
		[Serializable()]
		public struct TypeData
		{
			public string TypeName;
			public string TypeFullName;
			public string AssemblyFullName;
			public byte[] TypeBitmap;
		}
		
		/// <summary>
		/// Keyed by the exact path string, so two spellings of one file make two entries; entries
		/// are only ever added.
		/// </summary>
		static Dictionary<string, List<TypeData>> controlCache = new Dictionary<string, List<TypeData>>();

		/// <exception cref="ArgumentNullException">thrown if assemblyPath is null</exception>
		/// <exception cref="ArgumentOutOfRangeException">thrown if file does not exists</exception>
		public static List<TypeData> GetControls(string assemblyPath)
		{
			if (assemblyPath == null)
			{
				throw new ArgumentNullException("assemblyPath");
			}
			if (!(System.IO.File.Exists(assemblyPath)))
			{
				throw new ArgumentOutOfRangeException("assemblyPath", "file does not exists: " + assemblyPath);
			}
			// A hit returns the cached list itself, so a caller that changes it also changes what
			// later calls get.
			if (controlCache.ContainsKey(assemblyPath))
			{
			    return controlCache[assemblyPath];
			}

            List<TypeData> assemblyControls;

            AppDomain tAppDomain = AppDomain.CreateDomain("tempDomain");
            try
            {

                Type t = typeof(ToolBoxReflection);
                // Loads this class's assembly into the new domain so CreateInstanceAndUnwrap can
                // find the type by name.
                tAppDomain.Load(t.Assembly.GetName());
                ToolBoxReflection tb = (ToolBoxReflection)tAppDomain.CreateInstanceAndUnwrap(t.Assembly.FullName, t.FullName);
                assemblyControls = tb.InternalGetControls(assemblyPath);
                // Only a completed scan is cached; if anything throws, nothing is stored and the
                // finally still unloads the domain.
                controlCache.Add(assemblyPath, assemblyControls);
            }
            finally
            {
                AppDomain.Unload(tAppDomain);
            }
			
			return assemblyControls;
		}

        /// <exception cref="ArgumentNullException">thrown if assemblyPath equals null</exception>
        /// <exception cref="ArgumentOutOfRangeException">thrown if file does not exists</exception>
		public List<TypeData> InternalGetControls(string pAssemblyPath)
		{
			if (pAssemblyPath == null)
			{
				throw new ArgumentNullException("assemblyPath");
			}
			if (!(System.IO.File.Exists(pAssemblyPath)))
			{
				throw new ArgumentOutOfRangeException("assemblyPath", "file does not exists: " + pAssemblyPath);
			}

			List<TypeData> assemblyControls = new List<TypeData>();

			Assembly ass = Assembly.LoadFrom(pAssemblyPath);
			bool hasWebControls = false;
			// Assemblies with no referenced assembly whose name starts with "System.Web" are not
			// scanned and yield an empty list.
			foreach (AssemblyName tAssemblyName in ass.GetReferencedAssemblies())
			{
				if (tAssemblyName.Name.ToString().StartsWith("System.Web"))
				{
					hasWebControls = true;
					break;
				}
			}
			if ( !hasWebControls )
			{
				return new List<TypeData>();
			}
			try
			{
				foreach (Type t in ass.GetTypes())
				{
					// A type qualifies if it derives from Control, is not abstract, is public, is
					// not sealed, and has a ToolboxItemAttribute (inherited ones count) with a
					// non-null ToolboxItemType.
					if (t.IsSubclassOf(typeof(System.Web.UI.WebControls.WebControl)) || t.IsSubclassOf(typeof(System.Web.UI.Control)))
						if (!t.IsAbstract && t.IsVisible && !t.IsSealed)
						{
							object[] attributes = t.GetCustomAttributes(typeof(ToolboxItemAttribute), true);
							if (attributes.Length > 0)
							{
								ToolboxItemAttribute att = (ToolboxItemAttribute)attributes[0];
                                if (att.ToolboxItemType != null)
                                {
                                    byte[] imageBytes = new byte[] { };
                                    ToolboxBitmapAttribute ToolboxIcon = (ToolboxBitmapAttribute)TypeDescriptor.GetAttributes(t)[typeof(ToolboxBitmapAttribute)];
                                    if (ToolboxIcon != null)
                                    {
                                        Bitmap image = ToolboxIcon.GetImage(t, false) as Bitmap;
                                        MemoryStream TheStream = new MemoryStream();
                                        image.Save(TheStream, ImageFormat.Png);
                                        // GetBuffer returns the stream's whole internal array,
                                        // which can be longer than the PNG written into it.
                                        imageBytes = TheStream.GetBuffer();
                                    }
                                    TypeData TypeDataInstance = new TypeData();
                                    TypeDataInstance.AssemblyFullName = ass.FullName;
                                    TypeDataInstance.TypeBitmap = imageBytes;
                                    TypeDataInstance.TypeName = t.Name;
                                    TypeDataInstance.TypeFullName = t.FullName;
                                    assemblyControls.Add(TypeDataInstance);
                                }
							}
						}
				}
			}
			catch
			{
			}
			// An exception during the type scan is swallowed, so the list holds only the controls
			// found before it.
			return assemblyControls;
		}
	}
}
