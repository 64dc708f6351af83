using Landeno.PhotometrySuite.Import.Base;
using Landeno.PhotometrySuite.Import.Public;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Landeno.PhotometrySuite.Import.Detector
{
	public class PhotometryFileTypeDetector : IPhotometryFileTypeDetector
	{
		private readonly List<IPhotometryDetector> _detectors;
		private readonly Dictionary<string, PhotometryFileType> _typesByExtensions;

		public PhotometryFileTypeDetector()
		{
			// The first matching detector wins. EULUMDAT/2 is tested before the structural
			// EULUMDAT check, so a file passing both is treated as EULUMDAT/2.
			_detectors = new()
				{
					new IesDetector(),
					new CibseTm14Detector(),
					new LtliDetector(),
					new Eulumdat2Detector(),
					new EulumdatDetector()
				};

			// Keys are lower case because lookups lower-case the extension, so ".LDT" also
			// matches. There is no extension entry for LTLI.
			_typesByExtensions = new()
				{
					{ ".ldt", PhotometryFileType.Eulumdat },
					// EULUMDAT D Freeform file
					{ ".eld", PhotometryFileType.Eulumdat },
					// Detection depends on file content, not file extension!
					{ ".elx", PhotometryFileType.Eulumdat2 },
					{ ".ies", PhotometryFileType.Ies },
					// CIBSE Technical Memorandum TM-14: Measurement Procedures and Data Exchange for Lamps and Luminaires
					{ ".cib", PhotometryFileType.CibseTm14 }
				};
		}

		/// <summary>
		/// We receive a physical file and need to determine its type by extension
		/// </summary>
		public PhotometryFileType GetPhotometryTypeByExtension(string filename)
		{
			var extension = Path.GetExtension(filename);
			// A file without an extension yields an empty string, which has no entry here and
			// returns unknown.
			if (extension != null)
			{
				var ext = extension.ToLowerInvariant();

				if (_typesByExtensions.ContainsKey(ext))
					return _typesByExtensions[ext];
			}

			return PhotometryFileType.UnknownPhotometryType;
		}

		/// <summary>
		/// We receive a file from the browser and need to determine its type by looking at the content
		/// </summary>
		public PhotometryFileType GetPhotometryTypeByContent(MemoryStream stream)
		{
			// Rewinds before reading but leaves the stream at its end afterwards.
			var text = GetStreamReader(stream).ReadToEnd();

			foreach (var detector in _detectors)
			{
				if (detector.IsFileType(text))
					return detector.GetFileType();
			}

			return PhotometryFileType.UnknownPhotometryType;
		}

		/// <summary>
		/// We receive a file from the browser and need to determine its type by looking at the content
		/// </summary>
		internal PhotometryFileType GetPhotometryTypeByContent(MemoryStream stream, Encoding encoding)
		{
			// The position is reset before and after reading so the caller can read the stream
			// again.
			stream.Position = 0;
			var text = new StreamReader(stream, encoding).ReadToEnd();
			stream.Position = 0;

			// When no detector matches, FirstOrDefault returns the enum's default value.
			return _detectors
				.Where(detector => detector.IsFileType(text))
				.Select(detector => detector.GetFileType())
				.FirstOrDefault();
		}

		/// <summary>
		/// Get StreamReader using the encoding found by the character set detector
		/// </summary>
		private StreamReader GetStreamReader(MemoryStream stream)
		{
			stream.Position = 0;
			return CreateStreamReader(stream);
		}

		private StreamReader CreateStreamReader(MemoryStream stream)
		{
			var encoding = CharactersetDetector.GetEncoding(stream);
			return new StreamReader(stream, encoding);
		}
	}
}
