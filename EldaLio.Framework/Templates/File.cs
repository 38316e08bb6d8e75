using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// A file a template generates: its name, sub-directory and build action, and the CodeBlock holding its text.
	/// </summary>
	[Serializable]
	public class File
	{
		private string _id;
		private string _fileName;
		private string _description;
		private string _fileExtension;
		private string _fileDir = string.Empty;
		private bool _addFileToBuildProcess;
		private bool _isResource;
		private bool _useFormatter = true;
		private bool _forceCopyLocal;
		[NonSerialized]
		private CodeBlock _codeBlock;
		[NonSerialized]
		private BaseTemplate _template;

		public File(BaseTemplate pTemplate, string pID, string pFileName, string pDescription, string pFileExtension, bool pAddFileToBuildProcess)
		{
			if (string.IsNullOrEmpty(pFileName))
			{
				throw new ArgumentNullException("pFileName");
			}
			_template = pTemplate;
			_id = pID;
			_fileName = pFileName;
			_description = pDescription;
			_fileExtension = pFileExtension;
			_addFileToBuildProcess = pAddFileToBuildProcess;
		}

		public string ID { get { return _id; } }
		public string FileID { get { return _id; } }
		public string FileName { get { return _fileName; } set { _fileName = value; } }
		public string Description { get { return _description; } set { _description = value; } }
		public string FileExtension { get { return _fileExtension; } set { _fileExtension = value; } }
		public bool AddFileToBuildProcess { get { return _addFileToBuildProcess; } set { _addFileToBuildProcess = value; } }
		public bool IsResource { get { return _isResource; } set { _isResource = value; } }
		public bool UseFormatter { get { return _useFormatter; } set { _useFormatter = value; } }
		public bool ForceCopyLocal { get { return _forceCopyLocal; } set { _forceCopyLocal = value; } }
		public BaseTemplate Template { get { return _template; } }
		public CodeBlock CodeBlock { get { return _codeBlock; } set { _codeBlock = value; } }

		/// <summary>
		/// The sub-directory of the file under the generation directory ("" for the directory itself).
		/// </summary>
		public string FileDir
		{
			get { return _fileDir; }
			set { _fileDir = value ?? string.Empty; }
		}

		/// <summary>
		/// The file name with its extension.
		/// </summary>
		public string FullFileName
		{
			get { return string.IsNullOrEmpty(_fileExtension) ? _fileName : _fileName + "." + _fileExtension; }
		}

		/// <summary>
		/// The path of the file relative to the generation directory.
		/// </summary>
		public string GetRelativePath(string pBaseDirectory)
		{
			string dir = Utils.NormalizePath(_fileDir);
			while (dir.StartsWith("." + Path.DirectorySeparatorChar))
			{
				dir = dir.Substring(2);
			}
			return Path.Combine(dir.TrimStart(Path.DirectorySeparatorChar), FullFileName);
		}

		public string GetFullPath(string pGenerationDirectory)
		{
			return Path.Combine(Utils.NormalizePath(pGenerationDirectory), GetRelativePath(pGenerationDirectory));
		}

		/// <summary>
		/// The generated text of the file.
		/// </summary>
		public string Source
		{
			get { return GetSource(null); }
		}

		public string GetSource(Dictionary<string, string> pUserCode)
		{
			if (_codeBlock == null)
			{
				return string.Empty;
			}
			CodeBlock.RenderContext context = new CodeBlock.RenderContext(_fileExtension, pUserCode);
			_codeBlock.Render(context, 0, _codeBlock.Name);
			return context.Text.ToString();
		}

		/// <summary>
		/// Writes the file under the generation directory; the user blocks edited in the file found there are kept.
		/// </summary>
		public string Write(string pGenerationDirectory, bool pRestoreUserCode)
		{
			string path = GetFullPath(pGenerationDirectory);
			Dictionary<string, string> userCode = null;
			if (pRestoreUserCode && System.IO.File.Exists(path))
			{
				userCode = CodeBlock.ReadUserCode(System.IO.File.ReadAllText(path));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			System.IO.File.WriteAllText(path, GetSource(userCode), new UTF8Encoding(false));
			return path;
		}

		public override string ToString()
		{
			return FullFileName;
		}
	}

	/// <summary>
	/// The files of a template.
	/// </summary>
	[Serializable]
	public class FileCollection : List<File>
	{
		public File GetByID(string pID)
		{
			return Find(delegate(File pFile) { return pFile.ID == pID; });
		}
	}
}
