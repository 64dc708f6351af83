/*
 * Loads a photometric file into memory, detects its character set and format from the content, and
 * hands the stream to the matching format parser, which fills a freshly created IPhotometryData.
 * The path overloads copy the file into a MemoryStream and forward to the stream overload, and the
 * overloads without a Validate argument pass Validate.Nothing. After parsing, a non-zero extra
 * flux given to the constructor is applied, and a zero integrated flux sum throws unless
 * AllowLuminousFluxZero was called with true. Combine delegates to PhotometryDataCombiner.
 */
using System;
using System.IO;
using static Landeno.PhotometrySuite.Core.Module;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Import.CIBSE;
using Landeno.PhotometrySuite.Import.Combiner;
using Landeno.PhotometrySuite.Import.Detector;
using Landeno.PhotometrySuite.Import.Eulumdat;
using Landeno.PhotometrySuite.Import.IESNA;
using Landeno.PhotometrySuite.Import.LTLI;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import.Base
{
	public class PhotometryParser : IPhotometryParser
	{
		/// <summary>
		/// Kept so that each stream parse creates its new data object with the same mode the
		/// constructor used.
		/// </summary>
		private readonly LorReturnMode _lorReturnMode;
		/// <summary>
		/// Extra total flux applied to every parse result; zero, which the first constructor leaves
		/// in place, means none is applied.
		/// </summary>
		private readonly double _otherFlux;
		/// <summary>
		/// Set only by the path overload and passed only to the Eulumdat parser; a direct stream
		/// parse reuses the last stored path, or null.
		/// </summary>
		private string _filename;
		/// <summary>
		/// False until AllowLuminousFluxZero is called with true; while false, a parse whose
		/// integrated flux sum is zero throws.
		/// </summary>
		private bool _isLuminousFluxZeroAllowed;

		private readonly PhotometryFileTypeDetector _fileTypeDetector = new();

		public PhotometryParser(LorReturnMode lorReturnMode = LorReturnMode.Default)
		{
			_lorReturnMode = lorReturnMode;
			// Data exists from construction, so the missing-file branch has a message handler even
			// before the first parse.
			Data = CreatePhotometryData(lorReturnMode);
		}

		public PhotometryParser(double otherFlux, LorReturnMode lorReturnMode = LorReturnMode.Default) : this(lorReturnMode)
			=> _otherFlux = otherFlux;

		#region IPhotometryParser Members

		public IPhotometryData Data { get; protected set; }

		/// <summary>
		/// Parses a photometric file specified by its <paramref name="filename"/>.
		/// </summary>
		public IPhotometryData Parse(string filename, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
			=> Parse(filename, Validate.Nothing, useFastInterpolation, ldcTypeThreshold);

		/// <summary>
		/// Parses a photometric file specified by its <paramref name="filename"/>.
		/// </summary>
		public IPhotometryData Parse(string filename, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
		{
			_filename = filename;
			// A null or missing path is reported as an error through the current Data's message
			// handler and returns null rather than throwing, so callers must check the result.
			if (filename == null || !File.Exists(filename))
			{
				Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, "Datei wurde nicht gefunden!"));
				return null;
			}

			// The whole file is copied into a byte array and wrapped in a MemoryStream, the input
			// type the stream overload takes.
			var fileInfo = new FileInfo(filename);
			var fileStream = fileInfo.OpenRead();
			var photometryFile = new byte[fileInfo.Length];
			fileStream.Read(photometryFile, 0, photometryFile.Length);
			fileStream.Close();
			// The stream is disposed when this method returns, after parsing has finished.
			using var ms = new MemoryStream(photometryFile);
			return Parse(ms, validation, useFastInterpolation, ldcTypeThreshold);
		}

		/// <summary>
		/// Parses a stream of a photometric file.
		/// </summary>
		public IPhotometryData Parse(MemoryStream content, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
			=> Parse(content, Validate.Nothing, useFastInterpolation, ldcTypeThreshold);

		/// <summary>
		/// Parses a stream of a photometric file.
		/// </summary>
		public virtual IPhotometryData Parse(MemoryStream content, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05)
		{
			// Every stream parse replaces Data with a new object in the constructor's mode, and
			// that object is what the format parser fills.
			Data = CreatePhotometryData(_lorReturnMode);
			// The detected encoding goes to both the type detector and the chosen format parser.
			var characterset = CharactersetDetector.GetEncoding(content);
			var type = _fileTypeDetector.GetPhotometryTypeByContent(content, characterset);
			Parser parser;
			switch (type)
			{
				case PhotometryFileType.Ies:
					parser = new IesParser(characterset, useFastInterpolation, ldcTypeThreshold, validation);
					break;

				case PhotometryFileType.CibseTm14:
					parser = new CibseParser(characterset, useFastInterpolation, ldcTypeThreshold, validation);
					break;

				case PhotometryFileType.Ltli:
					parser = new LtliParser(characterset, useFastInterpolation, ldcTypeThreshold, validation);
					break;

				// Eulumdat, Eulumdat2 and unrecognised content all go to the Eulumdat parser, the
				// only parser that also receives the file name.
				default:
					parser = new LdtParser(characterset, _filename, useFastInterpolation, ldcTypeThreshold, validation);
					break;
			}

			var photometricDataAfterParse = parser.Parse(content, Data);
			// Exact comparison with zero: any other value, negatives included, sets the other
			// total flux on the result.
			if (!_otherFlux.Equals(0))
				photometricDataAfterParse.ChangeModel.SetOtherTotalFlux(_otherFlux);
			// For example, a file whose integrated fluxes sum to exactly 0 ends in a
			// ParserException wrapping a LuminaireFluxIsZeroException named "Sum", unless zero
			// flux was allowed.
			if (photometricDataAfterParse.Calculations.IntegratedFluxes.Sum.Equals(0) && !_isLuminousFluxZeroAllowed)
			{
				var exception = new LuminaireFluxIsZeroException("Sum", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
				throw new ParserException(string.Empty, ExceptionAndMessageStrings.ParserIssueString, exception);
			}

			return photometricDataAfterParse;
		}

		/// <summary>
		/// Combines two photometric sets.
		/// </summary>
		public IPhotometryData Combine(IPhotometryData photometryData, IPhotometryData photometryDataToAdd, double resultingStepSizeCAngles = 1, double resultingStepSizeGAngles = 1, bool sumLuminousFluxes = false, bool sumPowers = false)
		{
			// A new combiner is created for each call; the parser keeps no combiner state.
			var combiner = new PhotometryDataCombiner();
			var combineResult = combiner.Combine(photometryData, photometryDataToAdd, resultingStepSizeCAngles, resultingStepSizeGAngles, sumLuminousFluxes, sumPowers);
			return combineResult;
		}

		/// <summary>
		/// If is necessary to proceed, even if the data has a zero flux.
		/// </summary>
		public void AllowLuminousFluxZero(bool isLuminousFluxZeroAllowed = false)
			=> _isLuminousFluxZeroAllowed = isLuminousFluxZeroAllowed;

		#endregion IPhotometryParser Members
	}
}
