/*
 * Walks a folder tree and deletes image files (jpg, jpeg, png or gif by extension, any case) whose
 * width or height is below the configured minimums. Each candidate is opened with System.Drawing
 * to read its size. A file that GDI+ reports as out of memory while loading is deleted too, while
 * an ExternalException leaves the file in place. Subfolders are processed recursively after the
 * folder's own files.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SiteDumperCore.DumpCleanupRules
{
	/// <summary>
	/// Summary description for DeleteImagesSmallerThan.
	/// </summary>
	[Serializable, XmlRootAttribute("deleteImagesSmallerThan")]
	public class DeleteImagesSmallerThan : DumpCleanupRule
	{
		private float minWidth;
		private float minHeight;
		private readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".gif" };

		public DeleteImagesSmallerThan()
		{
			
		}

		/// <summary>
		/// The int arguments are stored as floats, the type compared against the SizeF returned by
		/// PhysicalDimension.
		/// </summary>
		public DeleteImagesSmallerThan(int minWidth, int minHeight)
		{
			this.MinWidth = minWidth;
			this.MinHeight = minHeight;
		}

		[XmlAttribute("minWidth")]
		public float MinWidth
		{
			get
			{
				return minWidth;
			}
			set
			{
				minWidth = value;
			}
		}

		[XmlAttribute("minHeight")]
		public float MinHeight
		{
			get
			{
				return minHeight;
			}
			set
			{
				minHeight = value;
			}
		}

		private bool IsImageExtension(string fileExtension)
		{
			foreach (string imageExtension in this.imageExtensions)
			{
				if (string.Compare(fileExtension, imageExtension, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		public override void Cleanup(string dumpFolder)
		{
			if (!Directory.Exists(dumpFolder))
			{
				return;
			}
				
			foreach (string fileName in Directory.GetFiles(dumpFolder))
			{
				string fileExtension = System.IO.Path.GetExtension(fileName);
				if (IsImageExtension(fileExtension))
				{
					bool deleteImage = false;
					try
					{
						using (Image tmpImage = Image.FromFile(fileName))
						{
							SizeF imageSize = tmpImage.PhysicalDimension;
							// Either dimension below its minimum is enough. With minimums 50 and
							// 50, a 100x40 image is deleted because 40 < 50.
							if (imageSize.Width < this.minWidth || imageSize.Height < this.minHeight)
							{
								deleteImage = true;
							}
							tmpImage.Dispose();
						}
					}
					catch (System.OutOfMemoryException)
					{
						// Image.FromFile throws OutOfMemoryException when the file is not in a
						// format GDI+ recognises, so a corrupt or mislabelled image is removed.
						deleteImage = true;
					}
					catch (ExternalException)
					{
						deleteImage = false;
					}

					// Deletion waits until the using block has disposed the image, because
					// Image.FromFile keeps the file locked while the Image is alive.
					if (deleteImage)
					{
						File.Delete(fileName);
					}
				}
			}

			foreach (string subDirectory in Directory.GetDirectories(dumpFolder))
			{
				this.Cleanup(subDirectory);
			}
		}
	}
}
