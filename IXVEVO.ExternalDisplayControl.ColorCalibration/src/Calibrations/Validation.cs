/*
 * Checks a display's colour accuracy by computing target code values, showing and measuring each
 * one, and scoring it with CIEDE2000. Validation fills one fixed 31-entry array. The first 24
 * entries come from ColorChecker XYZ references, which are Bradford-adapted to the white point and
 * passed through the inverse RGB-to-XYZ matrix and a gamma curve into 8-bit RGB. The last 7 are
 * full-drive primaries, secondaries and white. PerformValidation measures every entry, rebuilds
 * the expected XYZ from the quantized RGB with the forward matrix, and stores target and measured
 * chromaticity with deltaE. The gamma value picks the transfer curve: under 0.1 sRGB, a tenfold
 * value of 64 the BT1886Params curve, otherwise a plain power.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.ColorCalibration.ColorPrimary;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
	/// <summary>
	/// One validation patch: the code value shown, its name, target and measured xy chromaticity,
	/// and the CIEDE2000 distance between them.
	/// </summary>
	public struct ValidationData : IEquatable<ValidationData>
	{
		public RGB Color { get; set; }

		public string Name { get; set; }
		public ColorPrimary.Primary Target { get; set; }

		public ColorPrimary.Primary Actual { get; set; }  
		public double DeltaE { get; set; }

		public RGBHDR HDRColor { get; set; }
		public bool IsHDR { get; set; }

		//Deltae2000 ITP
		public double DeltaEItp { get; set; }

		public ValidationData(RGB color, string name)
		{
			this.Color = color;
			this.Name = name;
			this.Target = new ColorPrimary.Primary();
			this.Actual = new ColorPrimary.Primary();
			this.IsHDR = false;
			// -1 marks a patch not yet scored; a computed CIEDE2000 value is a square root and so
			// is never negative.
			this.DeltaE = -1;  
			this.DeltaEItp = -1;  
			this.HDRColor = new RGBHDR();  
		}

		public ValidationData(RGBHDR color, string name)
		{
			this.HDRColor = color;
			this.Name = name;
			this.Target = new ColorPrimary.Primary();
			this.Actual = new ColorPrimary.Primary();
			// Color is left at a default RGB here, while the HDR value lives in HDRColor.
			this.IsHDR = true;
			this.DeltaE = -1;
			this.DeltaEItp = -1;
			Color = new RGB();
		}

		public static bool operator ==(ValidationData left, ValidationData right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(ValidationData left, ValidationData right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Equality looks only at Color, Name, Target, Actual and DeltaE, so HDRColor, IsHDR and
		/// DeltaEItp never affect it; two patches differing only in those compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is ValidationData data &&
				   Color.Equals(data.Color) &&
				   Name == data.Name &&
				   EqualityComparer<ColorPrimary.Primary>.Default.Equals(Target, data.Target) &&
				   EqualityComparer<ColorPrimary.Primary>.Default.Equals(Actual, data.Actual) &&
				   DeltaE == data.DeltaE;
		}

		public bool Equals(ValidationData other)
		{
			return Color.Equals(other.Color) &&
				   Name == other.Name &&
				   EqualityComparer<ColorPrimary.Primary>.Default.Equals(Target, other.Target) &&
				   EqualityComparer<ColorPrimary.Primary>.Default.Equals(Actual, other.Actual) &&
				   DeltaE == other.DeltaE;
		}

		/// <summary>
		/// Mixes exactly the fields Equals compares, so equal values hash alike; the multiply-add
		/// chain relies on integer overflow wrapping.
		/// </summary>
		public override int GetHashCode()
		{
			var hashCode = -934090191;
			hashCode = hashCode * -1521134295 + Color.GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
			hashCode = hashCode * -1521134295 + Target.GetHashCode();
			hashCode = hashCode * -1521134295 + Actual.GetHashCode();
			hashCode = hashCode * -1521134295 + DeltaE.GetHashCode();
			return hashCode;
		}
	}

	public struct BT1886Params : IEquatable<BT1886Params>
	{
		/// <summary>
		/// Precomputes the constants of L = A * max(V + B, 0)^2.4, the form RGB2Linear evaluates.
		/// For white 100 and black 0: tmp1 = 100^(1/2.4) ≈ 6.813 and tmp2 = 0, so A = 100, B = 0
		/// and LumDiff = 100, and the curve reduces to V^2.4. Equal white and black make tmp1 -
		/// tmp2 zero, so B becomes infinite, or NaN when both are 0.
		/// </summary>
		public BT1886Params(double whiteLum, double blackLum)
		{
			BlackLum = blackLum;
			LumDiff = whiteLum - blackLum;
			double tmp1 = Math.Pow(whiteLum, (1.0 / 2.4));
			double tmp2 = Math.Pow(blackLum, (1.0 / 2.4));
			A = Math.Pow((tmp1 - tmp2), 2.4);
			B = tmp2 / (tmp1 - tmp2);
		}

		public double BlackLum { get; set; }

		public double LumDiff { get; set; }

		public double A { get; set; }

		public double B { get; set; }

		public static bool operator ==(BT1886Params left, BT1886Params right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(BT1886Params left, BT1886Params right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return obj is BT1886Params @params &&
				   BlackLum == @params.BlackLum &&
				   LumDiff == @params.LumDiff &&
				   A == @params.A &&
				   B == @params.B;
		}

		public bool Equals(BT1886Params other)
		{
			return BlackLum == other.BlackLum &&
				   LumDiff == other.LumDiff &&
				   A == other.A &&
				   B == other.B;
		}

		public override int GetHashCode()
		{
			var hashCode = 1731070617;
			hashCode = hashCode * -1521134295 + BlackLum.GetHashCode();
			hashCode = hashCode * -1521134295 + LumDiff.GetHashCode();
			hashCode = hashCode * -1521134295 + A.GetHashCode();
			hashCode = hashCode * -1521134295 + B.GetHashCode();
			return hashCode;
		}
	}

	public static class ChromaticAdaptation
	{
        /// <summary>
        /// The white xy is turned into an XYZ column and mapped into Bradford cone space. Each of
        /// the three responses is divided by the matching RgbIlluminantC entry to fill a diagonal
        /// scaling. The result is sandwiched as BdfInverse * diag * Bdf. The off-diagonal cells
        /// stay 0 from array initialisation, so only per-channel scaling happens in cone space. The
        /// returned 3x3 matrix is applied to XYZ columns in CreateColorCheckerPatterns.
        /// </summary>
        public static double[,] CalculateBradford(ColorPrimary.Primary whitePoint)
        {
            double[,] XYZOfWP = ColorUtils.Xy2Xyz(whitePoint);
            double[,] BXvsWP = MatrixUtilities.Multiply(Bdf, XYZOfWP);

            double[,] LamdaWPvsRGB_C = new double[3, 3];
            LamdaWPvsRGB_C[0, 0] = BXvsWP[0, 0] / RgbIlluminantC[0];
            LamdaWPvsRGB_C[1, 1] = BXvsWP[1, 0] / RgbIlluminantC[1];
            LamdaWPvsRGB_C[2, 2] = BXvsWP[2, 0] / RgbIlluminantC[2];

            return MatrixUtilities.Multiply(MatrixUtilities.Multiply(BdfInverse, LamdaWPvsRGB_C), Bdf);
        }
        /// <summary>
        /// The well-known Bradford cone response matrix; BdfInverse below is its inverse, rounded
        /// to seven decimals.
        /// </summary>
        private static double[,] Bdf = new double[,] { { 0.8951, 0.2664, -0.1614 }, { -0.7502, 1.7135, 0.0367 }, { 0.0389, -0.0685, 1.0296 } };

        private static double[,] BdfInverse = new double[,] { { 0.9869929, -0.1470543, 0.1599627 }, { 0.4323053, 0.5183603, 0.0492912 }, { -0.0085287, 0.0400428, 0.9684867 } };

        /// <summary>
        /// Divisors for the three cone responses; each diagonal entry of the scaling is the white
        /// point's response over the matching value here.
        /// </summary>
        private static double[] RgbIlluminantC = new double[] { 0.95343393, 1.02114, 1.18696746 };
    }

    public class Validation
	{
		private readonly ILogger logger;

		/// <summary>
		/// Holds 31 entries: indices 0–23 are the ColorChecker patches in CcPatternsRef order, and
		/// 24–30 are the additional patterns. PerformValidation hands out this same array object,
		/// so a later call overwrites what an earlier caller holds.
		/// </summary>
		private readonly ValidationData[] ValidationResult;

		//from X-rite,http://www.babelcolor.com/index_htm_files/ColorChecker_RGB_and_spectra.xls
		private readonly CCPattern[] CcPatternsRef = new CCPattern[]
		{
			new CCPattern( ){X = 88.291139 , Y = 90, Z = 106.518987, Name = "White"},
			new CCPattern( ){X = 57.977848 , Y = 59.1, Z = 69.947468, Name = "Grey 80"},
			new CCPattern( ){X = 35.512658 , Y = 36.2, Z = 42.844304, Name = "Grey 65"},
			new CCPattern( ){X = 19.424051 , Y = 19.8, Z = 23.434177, Name = "Grey 50"},
			new CCPattern( ){X = 8.829114 , Y = 9, Z = 10.651899, Name = "Grey 35"},
			new CCPattern( ){X = 3.041139 , Y = 3.1, Z = 3.668987, Name = "Black"},
			new CCPattern( ){X = 11.542857 , Y = 10.1, Z = 7.214286, Name = "Dark Skin"},
			new CCPattern( ){X = 39.12058 , Y = 35.8, Z = 28.847536, Name = "Light Skin"},
			new CCPattern( ){X = 18.99243 , Y = 19.3, Z = 38.6, Name = "Blue Sky"},
			new CCPattern( ){X = 10.62109 , Y = 13.3, Z = 7.595498, Name = "Foliage"},
			new CCPattern( ){X = 26.83125 , Y =  24.3, Z =  50.11875, Name = "Blue Flower"},
			new CCPattern( ){X = 32.79621 , Y = 43.1, Z = 49.759767, Name = "Bluish Green"},
			new CCPattern( ){X = 37.421622 , Y = 30.1, Z = 6.434152, Name = "Orange"},
			new CCPattern( ){X = 14.468571 , Y = 12, Z = 42.102857, Name = "Purplish Blue"},
			new CCPattern( ){X = 29.311765 , Y = 19.8, Z =  15.594118, Name = "Moderate Red"},
			new CCPattern( ){X = 9.311881 , Y = 6.6, Z = 16.761386, Name = "Purple"},
			new CCPattern( ){X = 34.425358 , Y = 44.3, Z = 11.867689, Name = "Yellow Green"},
			new CCPattern( ){X = 46.544064 , Y = 43.1, Z = 8.757763, Name = "Orange Yellow"},
			new CCPattern( ){X = 8.842636 , Y = 6.1, Z = 32.344186, Name = "Blue"},
			new CCPattern( ){X = 14.930962 , Y = 23.4, Z =  10.623013, Name = "Green"},
			new CCPattern( ){X = 20.664537 , Y = 12, Z =  5.674121, Name = "Red"},
			new CCPattern( ){X = 56.333617 , Y = 59.1, Z =  10.311064, Name = "Yellow"},
			new CCPattern( ){X = 30.932189 , Y = 19.8, Z =  34.246352, Name = "Magenta"},
			new CCPattern( ){X = 15.4 , Y = 19.8, Z = 43.371429, Name = "Cyan"},
		};

		/// <summary>
		/// White 100 must stay last, because PerformValidation takes the final entry's measurement
		/// as white luminance when ignoreLum is set.
		/// </summary>
		private readonly AddtionalPattern[] AddtionalPatterns = new AddtionalPattern[]
		{
			new AddtionalPattern(){Color = new RGB(0,0,255), Name = "Blue 100"},
			new AddtionalPattern(){Color = new RGB(0,255,0), Name = "Green 100"},
			new AddtionalPattern(){Color = new RGB(255,0,0), Name = "Red 100"},
			new AddtionalPattern(){Color = new RGB(255,255,0), Name = "Yellow 100"},
			new AddtionalPattern(){Color = new RGB(255,0,255), Name = "Magenta 100"},
			new AddtionalPattern(){Color = new RGB(0,255,255), Name = "Cyan 100"},
			new AddtionalPattern(){Color = new RGB(255,255,255), Name = "White 100"},
		};

		public Validation()
		{
			logger = CalibrationLogger.Instance.Logger;
			// 24 + 7 gives 31 slots. They start as default structs with a null Name and DeltaE 0
			// until PerformValidation fills them.
			int count = CcPatternsRef.Length + AddtionalPatterns.Length;

			ValidationResult = new ValidationData[count];
		}

		/// <summary>
		/// Needs primaries with at least four entries, index 3 being the white point passed to
		/// Xyy2Xyz and the Bradford step. With null primaries all work is skipped and Success is
		/// returned with the array as it already was. Any exception is logged and turns into
		/// Failure.
		/// </summary>
		public Status PerformValidation(ColorPrimary.Primary[] primaries, int luminance, double gamma, double panelWhite, double panelBlack, bool ignoreLum, out ValidationData[] valData)
		{
			// Set before any work, so even a failure hands back the shared array, possibly holding
			// patterns and scores from this or an earlier call.
			valData = ValidationResult;

			try
			{
				if (primaries != null)
				{
					// Create 24 test patterns from 24 reference, patterns will be stored in ValidationResult[0:23]         
					BT1886Params bt = new BT1886Params(panelWhite, panelBlack);
					// Must run before measuring, since it computes the Color shown for entries
					// 0–23.
					CreateColorCheckerPatterns(primaries, gamma, bt);

					int index = CcPatternsRef.Length;

					for (var i = 0; i < AddtionalPatterns.Length; i++)
					{
						// Recreated on every call, which also resets their DeltaE to -1 before
						// scoring.
						ValidationResult[index++] = new ValidationData(AddtionalPatterns[i].Color, AddtionalPatterns[i].Name);
					}

					// Display/Measure the 31 test patterns
					// Store the result in patternMeas
					XYZ[] patternMeas = new XYZ[ValidationResult.Length];

					for (var i = 0; i < this.ValidationResult.Length; i++)
					{
						// Stops at the first failed measurement and returns that status. The
						// measurements taken so far are dropped, but ValidationResult keeps the
						// new patterns.
						Status status = DisplayAndMeasure(this.ValidationResult[i].Color, out XYZ temp);

						if (Status.Success != status)
						{
							this.logger.WriteLog(EventLevel.Error, "Validation DisplayAndMeasure failed");
							return status;
						}
						else
						{
							patternMeas[i] = temp;
						}
					}

					// Index 30 with the fixed 31 entries; the 0 fallback would only apply to an
					// empty array.
					int white100Index = this.ValidationResult.Length != 0 ? this.ValidationResult.Length - 1 : 0;

					// With ignoreLum the panel's measured white Y sets the absolute scale;
					// otherwise the requested luminance does.
					double lum = ignoreLum ? patternMeas[white100Index].Y : luminance;

					// The reference white XYZ at that scale serves as the Lab white for every
					// DeltaE2000 call below.
					XYZ whiteRefXyz = ColorUtils.Xyy2Xyz(primaries[3], lum);

					// Scaled to lum, so target XYZ share the measurements' absolute units, unlike
					// the 100-scaled inverse used when building patterns.
					double[,] full = ColorUtils.GetRgb2XyzMatrix(primaries, lum);                  

					// Calculate the deltaE value according to the CIEDE-2000 specification.
					this.logger.WriteLog(EventLevel.Informational, $"Validation R,G,B,dE,X,Y,Z,Target.x,Target.y,Actual.x,Actual.y,Name");
					this.logger.WriteLog(EventLevel.Informational, $"------------------------------------------------------------------");

					for (var i = 0; i < ValidationResult.Length; i++)
					{
						// normalized to [0, 1]
						double[,] targetLinear = CompressedRgbToLinear(gamma, ValidationResult[i].Color, bt);

						//[XYZ] = RGB_Matrix*[RGB]	
						double[,] temp = MatrixUtilities.Multiply(full, targetLinear);

						// Returns without the completion log line and leaves later entries
						// unscored.
						if (temp == null)
						{
							return Status.Failure;
						}

						var target = new XYZ((temp[0, 0]), (temp[1, 0]), (temp[2, 0]));

						// Argument order is measured, white, target.
						ValidationResult[i].DeltaE = DeltaE2000(patternMeas[i], whiteRefXyz, target);

						ValidationResult[i].Actual = ColorUtils.Xyz2xy(patternMeas[i]);

						ValidationResult[i].Target = ColorUtils.Xyz2xy(target);

						// Column order matches the header row logged before the loop.
						System.Text.StringBuilder status = new System.Text.StringBuilder();
						status.Append($"{ValidationResult[i].Color.R,3}, ");
						status.Append($"{ValidationResult[i].Color.G,3}, ");
						status.Append($"{ValidationResult[i].Color.B,3}, ");
						status.Append($"{ValidationResult[i].DeltaE,5:0.00}, ");
						status.Append($"{ patternMeas[i].X,7:0.000}, ");
						status.Append($"{ patternMeas[i].Y,7:0.000}, ");
						status.Append($"{ patternMeas[i].Z,7:0.000}, ");
						status.Append($"{ ValidationResult[i].Target.x:0.0000}, ");
						status.Append($"{ ValidationResult[i].Target.y:0.0000}, ");
						status.Append($"{ ValidationResult[i].Actual.x:0.0000}, ");
						status.Append($"{ ValidationResult[i].Actual.y:0.0000}, ");
						status.Append($"{ValidationResult[i].Name ?? ""}");
						this.logger.WriteLog(EventLevel.Informational, status.ToString());
					}
				}

				this.logger.WriteLog(EventLevel.Informational, $"-------------------Validation Complete-------------------");
				valData = ValidationResult;
				return Status.Success;
			}
			catch (FormatException ex)
			{
				// Every handler, specific or general, does the same thing: it logs the exception
				// and reports Failure.
				this.logger.LogException(ex);
				return Status.Failure;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				this.logger.LogException(ex);
				return Status.Failure;
			}
			catch (ArgumentNullException ex)
			{
				this.logger.LogException(ex);
				return Status.Failure;
			}
			catch (System.InvalidOperationException ex)
			{
				this.logger.LogException(ex);
				return Status.Failure;
			}
			catch (System.Exception ex)
			{
				this.logger.LogException(ex);
				return Status.Failure;
			}
		}

		/// <summary>
		/// This method is responsible for generating vlidation patterns.
		/// </summary>
		/// <param name="primaries"></param>
		/// <param name="gamma"></param>
		/// <param name="bt"></param>
		public void CreateColorCheckerPatterns(ColorPrimary.Primary[] primaries, double gamma, BT1886Params bt)
		{
            // Create 24 test patterns from 24 reference
            if (primaries != null)
            {
				// Inverting the matrix built at luminance 100 matches the reference table's scale,
				// where perfect white would have Y = 100; the White patch itself is Y = 90.
				double[,] C = MatrixUtilities.InverseOf(ColorUtils.GetRgb2XyzMatrix(primaries, 100));
				double[,] T = ChromaticAdaptation.CalculateBradford(primaries[3]);

				for (var i = 0; i < CcPatternsRef.Length; i++)
                {
					double[,] XYZ = new double[3, 1];
					XYZ[0, 0] = CcPatternsRef[i].X;
                    XYZ[1, 0] = CcPatternsRef[i].Y;
                    XYZ[2, 0] = CcPatternsRef[i].Z;

                    // Adapts the reference XYZ to the panel white first, then converts it to
                    // linear RGB relative to full drive.
                    double[,] tRgb = MatrixUtilities.Multiply(T, XYZ);

					double[,] linearRgb1 = MatrixUtilities.Multiply(C, tRgb);

					// Overwrites entries 0–23 in place, so ValidationResult must already hold at
					// least 24 slots.
					ValidationResult[i] = new ValidationData(LinearRgbToCompressed(linearRgb1, gamma, bt), CcPatternsRef[i].Name);
				}
            }
        }

		public static Status DisplayAndMeasure(RGB color, out XYZ meas)
		{
			return CalibrationCore.DisplayAndMeasure(color, out meas, 1);
		}

		/// <summary>
		/// // Covert the linear RGB to  compress RGB, calculate the RGB according to gamma
		// Treat sRGB and BT1886 in different way
		/// </summary>
		/// <param name="input"></param>
		/// <param name="gamma"></param>
		/// <returns></returns>
		private static RGB LinearRgbToCompressed(double[,] input, double gamma, BT1886Params bt)
		{
			// Each channel is encoded separately from the 3x1 column.
			double R = LinearRgbToCompressed(input[0, 0], gamma, bt);
			double G = LinearRgbToCompressed(input[1, 0], gamma, bt);
			double B = LinearRgbToCompressed(input[2, 0], gamma, bt);

			// Negative values clamp to 0, values above 1 become 255, and the rest are scaled and
			// truncated by the byte cast. For example, 0.7297 * 255 = 186.07 becomes 186.
			R = (R < 0) ? 0 : R;
			R = (R > 1) ? 255 : R * 255;
			G = (G < 0) ? 0 : G;
			G = (G > 1) ? 255 : G * 255;
			B = (B < 0) ? 0 : B;
			B = (B > 1) ? 255 : B * 255;

			return new RGB((byte)R, (byte)G, (byte)B);
		}

		private static double LinearRgbToCompressed(double input, double gamma, BT1886Params bt)
		{
			// sRGB encoding: linear 12.92x below 0.0031308, and a 1/2.4 power with offset above.
			if ((gamma * 10) < 1)
			{
				return (input <= 0.0031308) ? 12.92 * input : 1.055 * Math.Pow(input, 1.0 / 2.4) - 0.055;
			}
			else if ((64 == gamma * 10))
			{
				// Solves L = A(V + B)^2.4 for V, where L = input * LumDiff + BlackLum is the
				// absolute luminance wanted. With white 100 and black 0, this is V =
				// input^(1/2.4).
				return Math.Pow((input * bt.LumDiff + bt.BlackLum) / bt.A, 1.0 / 2.4) - bt.B;
			}
			else
			{
				// For gamma 2.2, input 0.5 gives 0.5^(1/2.2) ≈ 0.7297.
				return Math.Pow(input, 1.0 / gamma);
			}
		}

		// normalize to [0,1]
		public static double[,] CompressedRgbToLinear(double gamma, RGB color, BT1886Params bt)
		{
			// A 3x1 column, the shape MatrixUtilities.Multiply needs against the 3x3 RGB-to-XYZ
			// matrix.
			double[,] rgb = new double[,]
			{
				{RGB2Linear(gamma, color.R, bt) },
				{RGB2Linear(gamma, color.G, bt) },
				{RGB2Linear(gamma, color.B, bt) },
			};

			return rgb;
		}

		/// <summary>
		/// The CIELAB f function. Above (6/29)^3 ≈ 0.008856 it takes a cube root. Below that it is
		/// linear, with 903.2963 = (29/3)^3, so both pieces meet at the threshold. For example, T =
		/// 1 gives 1, and T = 0.18 gives ≈ 0.5646.
		/// </summary>
		private static double F(double T)
		{
			if (T > (6.0 / 29.0) * (6.0 / 29.0) * (6.0 / 29.0))
			{
				return Math.Pow(T, 1.0 / 3.0);
			}
			else
			{
				return (903.2962962962963 * T + 16.0) / 116.0;
			}
		}
		private static double RGB2Linear(double Gamma, byte level, BT1886Params bt)
		{
			double max = 255.0;

			// Normalises the byte to [0, 1] before the curve.
			double Tmp = level / max;

			if ((Gamma * 10) < 1)
			{
				// sRGB decoding; level 10 gives 0.0392, which is ≤ 0.04045, so the result is
				// 0.0392 / 12.92 ≈ 0.00304.
				return Tmp <= 0.04045 ? Tmp / 12.92 : Math.Pow((Tmp + 0.055) / 1.055, 2.4);
			}
			else if (64 == (int)(Gamma * 10))
			{
				// Math.Max keeps the base non-negative when B is negative; dividing by LumDiff
				// maps black to 0 and white to 1.
				return (bt.A * Math.Pow(Math.Max(Tmp + bt.B, 0), 2.4) - (bt.BlackLum)) / bt.LumDiff;
			}
			else
			{
				// Plain power curve; level 128 with gamma 2.2 gives 0.50196^2.2 ≈ 0.2195.
				return Math.Pow(Tmp, Gamma);
			}
		}

		/// <summary>
		///XYZ to LAB
		/// </summary>
		/// <param name="In"></param>
		/// <param name="White"></param>
		/// <param name="L"></param>
		/// <param name="a"></param>
		/// <param name="b"></param>
		private static void XYZ2LAB(XYZ In, XYZ White, ref double L, ref double a, ref double b)
		{
			// Each component is a ratio to the white, so every White component must be nonzero. A
			// Y equal to White.Y gives L = 116 * 1 - 16 = 100, and Y/White.Y = 0.18 gives L ≈
			// 49.5.
			double Tmp_Y = F(In.Y / (White.Y));
			double Tmp_X = F(In.X / White.X);
			double Tmp_Z = F(In.Z / White.Z);

			L = 116.0 * Tmp_Y - 16.0;
			a = 500.0 * (Tmp_X - Tmp_Y);
			b = 200.0 * (Tmp_Y - Tmp_Z);
		}

		/// <summary>
		/// clockwise rotation toward B axis is positive
		/// </summary>
		/// <param name="degree"></param>
		/// <returns></returns>
		private static double DegToRad(double degree)
		{
			return degree * (Math.PI / 180);
		}

		// CIEDE2000 color difference
		private static double DeltaE2000(XYZ actual, XYZ white, XYZ target)
		{
			// All angles are in radians: PerfectZeroDegree is 2π and PerfectHalfDegree is π.
			// PowerOf7 (25^7) is shared by G and RC.
			double PowerOf7 = Math.Pow(25, 7.0);
			double PerfectZeroDegree = DegToRad(360);
			double PerfectHalfDegree = DegToRad(180);

			// step 1 convert XYZ to L a b
			double TargetL = 0;
			double Targeta = 0;
			double Targetb = 0;
			double Source_L = 0;
			double Source_a = 0;
			double Source_b = 0;

			// Both colours use the same white, so they are compared in one Lab space.
			XYZ2LAB(target, white, ref TargetL, ref Targeta, ref Targetb);
			XYZ2LAB(actual, white, ref Source_L, ref Source_a, ref Source_b);

			//Step 2 calculate C1;  C2;  C1' ~ C2';
			//aa and bb change in L a b domain

			double CBar_ab = Math.Pow((Math.Sqrt(Targeta * Targeta + Targetb * Targetb) + Math.Sqrt(Source_a * Source_a + Source_b * Source_b)) / 2, 7.0);
			// G boosts a* for near-neutral colours: a mean chroma of 0 gives G = 0.5, scaling a*
			// by 1.5, while G falls toward 0 as chroma grows.
			double G = (1 - Math.Sqrt(CBar_ab / (CBar_ab + PowerOf7))) / 2.0;

			double TargetaBar = (1 + G) * Targeta;
			double SourceaBar = (1 + G) * Source_a;

			double TargetbBar = Targetb;
			double SourcebBar = Source_b;

			double TargetC = Math.Sqrt(TargetaBar * TargetaBar + TargetbBar * TargetbBar);
			double SourceC = Math.Sqrt(SourceaBar * SourceaBar + SourcebBar * SourcebBar);

			//calculate the current range (-180, 180]
			//arctan(b/a), It's tricky here, h1/2 prime has to meet range[0,360) as possible
			double Targeth = 0;
			// A zero a′ and b′ gets hue 0 by definition instead of relying on Atan2(0, 0).
			if (0 == TargetbBar && 0 == TargetaBar)
			{
				Targeth = 0;
			}
			else
			{
				Targeth = Math.Atan2(TargetbBar, TargetaBar);
				// Atan2 returns (-π, π]; adding 2π moves hues into [0, 2π).
				if (Targeth < 0)
				{
					Targeth += PerfectZeroDegree;
				}
			}

			double Sourceh = 0;
			if (0 == SourcebBar && 0 == SourceaBar)
			{
				Sourceh = 0;
			}
			else
			{
				Sourceh = Math.Atan2(SourcebBar, SourceaBar);
				if (Sourceh < 0)
				{
					Sourceh += PerfectZeroDegree;
				}
			}

			double CDot = SourceC * TargetC;
			double DeltaH = 0;
			// If either chroma is zero, hue difference is undefined and taken as 0.
			if (CDot == 0)
			{
				DeltaH = 0;
			}
			else
			{
				DeltaH = Sourceh - Targeth;
				// Wraps into [-π, π]. For example, source 350° and target 10° give 340°, which
				// becomes -20°.
				if (DeltaH < (-PerfectHalfDegree))
				{
					DeltaH += PerfectZeroDegree;
				}
				else if (DeltaH > PerfectHalfDegree)
				{
					DeltaH -= PerfectZeroDegree;
				}
			}

			double target_L = (TargetL + Source_L) / 2;
			double CBar = (SourceC + TargetC) / 2;
			double HDot = Targeth + Sourceh;
			double HBar = 0;
			// With one chroma zero the other hue stands alone, so the sum is used unhalved.
			if (CDot == 0)
			{
				HBar = HDot;
			}
			else
			{
				// For hues 10° and 350°, the difference is 340° > 180° and the sum of 360° is not
				// below 360°, so HBar = (360° - 360°) / 2 = 0°.
				if (Math.Abs(Targeth - Sourceh) <= PerfectHalfDegree)
				{
					HBar = (HDot / 2);
				}
				else
				{
					if (HDot < PerfectZeroDegree)
					{
						HBar = (HDot + PerfectZeroDegree) / 2;
					}
					else
					{
						HBar = (HDot - PerfectZeroDegree) / 2;
					}
				}
			}

			// Step 3 calculate the weight deviation; Sl Sc Sh
			double T = 1
					- 0.17 * Math.Cos(HBar - DegToRad(30.0))
					+ 0.24 * Math.Cos(2.0 * HBar)
					+ 0.32 * Math.Cos(3.0 * HBar + DegToRad(6.0))
					- 0.20 * Math.Cos(4.0 * HBar - DegToRad(63.0));

			double target_LTemp = target_L - 50.0;

			// SL is 1 at L = 50 and grows toward light and dark.
			double SL = 1.0 + 0.015 * Math.Pow(target_LTemp, 2.0) / Math.Sqrt(20.0 + Math.Pow(target_LTemp, 2.0));

			double SC = 1.0 + 0.045 * CBar;
			double SH = 1.0 + 0.015 * CBar * T;
			double powerOfCbar_PowerOf7 = Math.Pow(CBar, 7.0);

			// RC carries the minus sign, so RT needs no further negation.
			double RC = -2 * Math.Sqrt(powerOfCbar_PowerOf7 / (powerOfCbar_PowerOf7 + PowerOf7));
			double ouputTemp = (HBar - DegToRad(275.0)) / DegToRad(25);
			// This is already the doubled rotation angle, 60° * exp(-((H̄ - 275°)/25°)^2), so RT
			// takes its sine directly. It peaks when HBar is 275°.
			double delta_phi = DegToRad(60 * Math.Exp(-Math.Pow(ouputTemp, 2.0)));
			double RT = RC * Math.Sin(delta_phi);

			double Deltalstar = Source_L - TargetL;
			double DeltaCstar = SourceC - TargetC;
			// Hue difference is scaled by chroma: 2√(C1′C2′) sin(ΔH/2).
			double DeltaHstar = 2 * Math.Sqrt(CDot) * Math.Sin(DeltaH / 2);

			// The lightness, chroma and hue weighting factors are all 1.
			double DeltaE2000 = Math.Sqrt(
				Math.Pow((Deltalstar / (1.0 * SL)), 2.0)
				+ Math.Pow((DeltaCstar / (1.0 * SC)), 2.0)
				+ Math.Pow((DeltaHstar / (1.0 * SH)), 2.0)
				+ RT * (DeltaCstar / (1.0 * SC)) * (DeltaHstar / (1.0 * SH)));
			return DeltaE2000;
		}

		struct AddtionalPattern : IEquatable<AddtionalPattern>
		{
			public RGB Color { get; set; }

			public string Name { get; set; }

			public override bool Equals(object obj)
			{
				// Patterns are equal when both Color and Name match.
				return obj is AddtionalPattern pattern &&
					   Color.Equals(pattern.Color) &&
					   Name == pattern.Name;
			}

			public bool Equals(AddtionalPattern other)
			{
				return Color.Equals(other.Color) &&
					   Name == other.Name;
			}

			public override int GetHashCode()
			{
				var hashCode = -933982530;
				hashCode = hashCode * -1521134295 + Color.GetHashCode();
				hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
				return hashCode;
			}
		}

		struct CCPattern : IEquatable<CCPattern>
		{
			public double X { get; set; }
			public double Y { get; set; }
			public double Z { get; set; }

			public string Name { get; set; }

			public override bool Equals(object obj)
			{
				return obj is CCPattern pattern &&
					   X == pattern.X &&
					   Y == pattern.Y &&
					   Z == pattern.Z &&
					   Name == pattern.Name;
			}

			public bool Equals(CCPattern other)
			{
				return X == other.X &&
					   Y == other.Y &&
					   Z == other.Z &&
					   Name == other.Name;
			}

			public override int GetHashCode()
			{
				// Equal values always share this hash, which keeps it consistent with Equals.
				return 1745036254;
			}
		}
	}
}
