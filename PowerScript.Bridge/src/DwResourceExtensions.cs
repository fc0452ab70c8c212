/*
 * Loads the files that pictures, buttons and pointers refer to and returns them as bytes. A null
 * result means the file is not there.
 */
using System;
using System.IO;
using PowerScript.Bridge;

// ReSharper disable once CheckNamespace
namespace PowerScript.Bridge
{
	public static class DwResourceExtensions
	{
		private static byte[] GetFileInternal(DallaVo.Data.IDwExpressionManager exprManager, string fileName)
		{
			// A relative name is resolved under a "resources" folder below the application base
			// directory, so "img/a.bmp" becomes BaseDirectory/resources/img/a.bmp. Rooted paths
			// are used as given.
			if (!Path.IsPathRooted(fileName))
			{
				DataObject dataObject = (DataObject)((DallaVo.Data.DwExpressionManager)exprManager).DwMeta;
				string path = "resources";

				if (string.IsNullOrWhiteSpace(path))
					fileName = Path.Combine(AppContext.BaseDirectory, fileName);
				else
					fileName = Path.Combine(AppContext.BaseDirectory, path, fileName);
			}

			if (File.Exists(fileName))
				return File.ReadAllBytes(fileName);

			return null;
		}

		public static byte[] GetFile(this IDwReadOnlyPicture picture)
		{
			DwPicture o = (DwPicture)picture;
			return GetFileInternal(o.ExprManager, o.File);
		}

		public static byte[] GetFile(this IDwoReadOnlyButton button)
		{
			DwoButton o = (DwoButton)button;
			return GetFileInternal(o.ExprManager, o.Filename.Value);
		}

		public static byte[] GetFile(this IDwoReadOnlyPicture picture)
		{
			DwoPicture o = (DwoPicture)picture;
			return GetFileInternal(o.ExprManager, o.Filename.Value);
		}

		/// <summary>
		/// The cast requires the object to be a Dwo&lt;TDwo&gt; of the given type argument; any
		/// other type throws InvalidCastException.
		/// </summary>
		public static byte[] GetPointerFile<TDwo>(this IDwoReadOnly dwo) where TDwo : DallaVo.Data.IDwNode<TDwo>
		{
			var o = (Dwo<TDwo>) dwo;
			return GetFileInternal(o.ExprManager, o.Pointer.Value);
		}

		public static byte[] GetPointerFile(this IDwoReadOnlyDataWindow dataWindow)
		{
			var o = (DwoDataWindow) dataWindow;
			return GetFileInternal(o.ExprManager, o.Pointer.Value);
		}
	}
}
