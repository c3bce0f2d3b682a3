using System;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations
{
    public static class MatrixUtilities
    {
        /// <summary>
        /// Multiplies two matrices.
        /// </summary>
        /// <param name="a"> input matrix 1. </param>
        /// <param name="b"> input matrix 2.</param>
        /// <returns> result of multiplication of those to inputs. Returns NULL if exceptions are encountered.</returns>
        public static double[,] Multiply(double[,] a, double[,] b)
        {
            try
            {
                // The inner dimensions must agree. An (r x k) times (k x c) product gives r x c,
                // and a mismatch returns null instead of throwing.
                if (a == null || b == null || a?.GetLength(1) != b?.GetLength(0))
                {
                    return null;
                }
                int nr = a.GetLength(0), nc = b.GetLength(1);
                double[,] result = new double[nr, nc];

                for (int row = 0; row < nr; row++)
                {
                    for (int column = 0; column < nc; column++)
                    {
                        result[row, column] = 0;

                        // Sums over the shared dimension k. For [[1,2]] times [[3],[4]], the
                        // result is 1*3 + 2*4 = 11.
                        for (int i = 0; i < a.GetLength(1); i++)
                        {
                            result[row, column] += a[row, i] * b[i, column];
                        }
                    }
                }

                return result;
            }
            catch (IndexOutOfRangeException ioreException)
            {
                CalibrationLogger.Instance.Logger.LogException(ioreException);
                return null;
            }
            catch (ArgumentNullException argException)
            {
                CalibrationLogger.Instance.Logger.LogException(argException);
                return null;
            }
            catch (Exception exception)
            {
                CalibrationLogger.Instance.Logger.LogException(exception);
                return null;
            }
        }

        /// <summary>
        /// Multiplies two provided arrays row-wise, in place.
        /// Example: 
        ///     [a11, a12, a13]     [b1]
        ///     [a21, a22, a23]  x  [b2]  
        ///                         [b3]
        /// the matrix then holds = 
        ///                        [a11*b1 a12*b2 a13*b3]
        ///                        [a21*b1 a22*b2 a23*b3] 
        /// </summary>
        /// <param name="matrix">Matrix to be multiplied.</param>
        /// <param name="vector">Vector to be multiplied along rows with Matrix.</param>
        /// <returns>True if the matrix was multiplied; false if the inputs are null or their sizes do not match.</returns>
        public static bool VectorMultiplyRow(double[,] matrix, double[] vector)
        {
            // On mismatch the matrix is left untouched and false is returned. Callers must check
            // the result, because success alters the caller's matrix in place.
            if (vector == null || matrix == null || matrix?.GetLength(1) != vector?.Length)
            {
                return false;
            }

            int nr = matrix.GetLength(0), nc = matrix.GetLength(1);

            for (int row = 0; row < nr; row++)
            {
                for (int column = 0; column < nc; column++)
                {
                    // Column j is scaled by vector[j]. For [[1,2],[3,4]] with vector [10,100], the
                    // matrix becomes [[10,200],[30,400]].
                    matrix[row, column] *= vector[column];
                }
            }

            return true;
        }

        /// <summary>
        /// Multiplies given matrix and array to form array.
        /// Example: 
        ///      [a11*b11, a12*b12, a13*b13]  [c1]     [p1]
        ///      [a21*b21, a22*b22, a23*b23]  [c2]  =  [p2]  
        ///                                   [c3]
        /// the resulting output, i.e., ouput = 
        ///                                  [p1]
        ///                                  [p2]
        /// </summary>
        /// <param name="matrix">Input matrix.</param>
        /// <param name="array">Input array.</param>
        /// <returns>Resultant array.</returns>
        public static double[] MultiplyWithArray(double[,] matrix, double[] array)
        {
            // A mismatch returns an empty array, not null, so callers detect failure by a Length
            // of 0.
            if(matrix == null || array == null || matrix?.GetLength(1) != array?.Length)
            {
                return Array.Empty<double>();
            }

            int nr = matrix.GetLength(0), nc = matrix.GetLength(1);
            // A new double array starts at zero, so the += below accumulates each row's dot
            // product. For [[1,2],[3,4]] times [5,6], the output is [17,39].
            double[] output = new double[nr];

            for (int i = 0; i < nr; ++i)
            {
                for(int j = 0; j < nc; ++j)
                {
                    output[i] += matrix[i, j] * array[j];
                }
            }

            return output;
        }

        /// <summary>
        /// Gives cofactors of squared matrix.
        /// </summary>
        /// <param name="a">Square matrix, size not wide.</param>
        /// <param name="n">Size of the square matrix.</param>
        /// <returns>Cofactor matrix of the given matrix.</returns>
        public static double[,] CoFactor(double[,] a, int n)
        {
            ILogger logger = CalibrationLogger.Instance.Logger;

            // Allocated before the try so every catch can still return it. A null input yields an
            // all-zero n x n matrix rather than null.
            double[,] cofactor = new double[n, n];
            try
            {
                if (a != null)
                {
                    for (int q = 0; q < n; q++)
                    {
                        for (int p = 0; p < n; p++)
                        {
                            // Builds the minor by dropping row p and column q. Indices i and j
                            // only advance on kept cells, so the (n-1)x(n-1) minor is filled
                            // densely.
                            double[,] temp = new double[n - 1, n - 1];
                            int i = 0, j;
                            for (int row = 0; row < n; row++)
                                if (row != p)
                                {
                                    j = 0;
                                    for (int col = 0; col < n; col++)
                                    {
                                        if (col != q)
                                        {
                                            temp[i, j] = a[row, col];
                                            j++;
                                        }
                                    }
                                    i++;
                                }

                            double det = Determinant(temp, n - 1);
                            // Math.Pow(-1, p + q + 2) has the same parity as (-1)^(p+q), so the
                            // sign alternates like a checkerboard. For example, p=0, q=1 gives -1,
                            // and p=1, q=1 gives +1.
                            cofactor[p, q] = (Math.Pow(-1, p + q + 2) * det);
                        }
                    }
                }

                return cofactor;
            }
            catch (FormatException formatException)
            {
                logger.LogException(formatException);
                return cofactor;
            }
            catch (ArgumentNullException argException)
            {
                logger.LogException(argException);
                return cofactor;
            }
            catch (ArgumentOutOfRangeException argOutRangeException)
            {
                logger.LogException(argOutRangeException);
                return cofactor;
            }
        }

        /// <summary>
        /// Inverse of the square matrix, given.
        /// </summary>
        /// <param name="matrix">Input matrix.</param>
        /// <returns>InputMatrix, i.e., matrix^(-1) = adj(matrix) / Determinant(matrix).</returns>
        public static double[,] InverseOf(double[,] matrix)
        {
            ILogger logger = CalibrationLogger.Instance.Logger;
            try
            {
                if (matrix == null)
                {
                    return null;
                }
                // Only the row count is read, so the matrix is taken to be square.
                int size = matrix.GetLength(0);
                double[,] inverseMatrix = new double[size, size];
                double det = Determinant(matrix, size);

                // Only an exact zero determinant is rejected. For [[1,2],[3,4]] det is 1*4 - 3*2 =
                // -2, and the inverse is [[-2,1],[1.5,-0.5]].
                if (det == 0)
                {
                   return null;
                }
                double[,] cofactor = CoFactor(matrix, size);
                // Transposing the cofactor matrix in place turns it into the adjugate, so each
                // entry divided by det gives the inverse.
                Transpose(cofactor, size);

                for (int i = 0; i < size ; i++)
                {
                    for (int j = 0; j < size; j++)
                    {
                        inverseMatrix[i, j] = cofactor[i, j] / det;
                    }
                }
                return inverseMatrix;
            }
            catch (InvalidOperationException invalidOptException)
            {
                logger.LogException(invalidOptException);
                return null;
            }
            catch (IndexOutOfRangeException indxOutRangeException)
            {
                logger.LogException(indxOutRangeException);
                return null;
            }
        }

        /// <summary>
        /// Finds determinant of given square matrix recursively.
        /// </summary>
        /// <param name="a">A square matrix, not wide !!</param>
        /// <param name="n">Size of the square matrix given.</param>
        /// <returns>Returns determinant of the given matrix..</returns>
        private static double Determinant(double[,] a, int n)
        {
            if (a == null)
            {
                return 0;
            }
            // A zero or negative size, including the empty minor built for a 1x1 cofactor, gives
            // 0.
            if(n < 1)
            {
                return 0;
            }
            if(1 == n)
            {
                return a[0, 0];
            }
            // The 2x2 case is closed-form so the recursion stops one level early.
            if (n == 2)
            {
                return a[0,0] * a[1,1] - a[1,0] * a[0,1];
            }
            double res = 0;
            // One scratch minor is reused for every q. Each pass overwrites all of its cells, and
            // each recursive call allocates its own, so no stale values carry over.
            double[,] temp = new double[n - 1, n - 1];

            for (int q = 0; q < n; q++)
            {
                for (int row = 1; row < n; row++)
                {
                    int i = 0;

                    for (int col = 0; col < n; col++)
                    {
                        if (col != q)
                        {
                            temp[row - 1, i] = a[row, col];
                            i++;
                        }
                    }
                }
                // Laplace expansion along row 0, with sign (-1)^q. The cost grows factorially with
                // n, which suits the small colour matrices used here.
                res += (Math.Pow(-1, q + 2) * a[0, q] * Determinant(temp, n - 1));
            }
            return res;
        }

        /// <summary>
        /// transpose of given square matrix.
        /// </summary>
        /// <param name="a"> input, square matrix.</param>
        /// <param name="n"> size of the given matrix.</param>
        private static void Transpose(double[,] a, int n)
        {
            if (a == null)
            {
                return;
            }
            // Only the lower triangle is visited, so each off-diagonal pair is swapped exactly
            // once. Visiting every cell would swap each pair twice and restore the original. The
            // diagonal stays put.
            for (int i = 1; i < n; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    double temp = a[i, j];
                    a[i, j] = a[j, i];
                    a[j, i] = temp;
                }
            }
        }
    }
}
