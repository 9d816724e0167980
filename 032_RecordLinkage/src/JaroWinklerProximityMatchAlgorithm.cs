namespace RecordLinkage
{
    using System;

    /// <summary>
    /// Compares two strings using the jaro winkler algorithm.
    /// </summary>
    /// <seealso cref="RecordLinkage.MatchAlgorithm" />
    public class JaroWinklerProximityMatchAlgorithm : MatchAlgorithm
    {
        /// <summary>
        /// Compares two strings using jaro winkler proximity.
        /// </summary>
        /// <typeparam name="T">Must be a <see cref="IComparable{T}"/>.</typeparam>
        /// <typeparam name="TC">Match context.</typeparam>
        /// <param name="service">The match service calling this algorithm.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="contextX">The context x.</param>
        /// <param name="contextY">The context y.</param>
        /// <returns>
        /// Value between <see cref="MatchAlgorithm.MinProbability" /> and
        /// <see cref="MatchAlgorithm.MaxProbability" />
        /// </returns>
        public override float Compare<T, TC>(IEntityCompareService service, T x, T y, TC contextX, TC contextY)
        {
            string xString = x as string ?? string.Empty;
            string yString = y as string ?? string.Empty;
            return (float)JaroWinklerDistance.proximity(xString, yString);
        }

        /// <summary>
        /// The Jara proximity algorithm
        /// </summary>
        public static class JaroWinklerDistance
        {
            private static readonly double mWeightThreshold = 0.7;
            private static readonly int mNumChars = 4;

            /// <summary>
            /// Returns the Jaro-Winkler distance
            /// </summary>
            /// <param name="aString1">First input String</param>
            /// <param name="aString2">Second input String</param>
            /// <returns>The Jaro-Winkler distance metric</returns>
            public static double distance(string aString1, string aString2)
            {
                return 1.0 - proximity(aString1, aString2);
            }

            /// <summary>
            /// Returns the Jaro-Winkler distance
            /// </summary>
            /// <param name="aString1">First input String</param>
            /// <param name="aString2">Second input String</param>
            /// <returns>The Jaro-Winkler distance metric</returns>
            public static double proximity(String aString1, String aString2)
            {
                int s1Length = aString1.Length;
                int s2Length = aString2.Length;

                // empty strings
                if (s1Length == 0)
                {
                    // Two empty strings score 1.0, and only one empty scores 0.0. Null inputs are
                    // not handled and would throw here.
                    return s2Length == 0 ? 1.0 : 0.0;
                }

                // get half the length of the string rounded up - (this is the distance used for acceptable
                // transpositions)
                int halfLength = Math.Max(0, Math.Max(s1Length, s2Length) / 2 - 1);

                // work out which are the matching characters
                bool[] match1 = new bool[s1Length];
                for (int i = 0; i < match1.Length; i++)
                {
                    match1[i] = false;
                }

                bool[] match2 = new bool[s2Length];
                for (int i = 0; i < match2.Length; i++)
                {
                    match2[i] = false;
                }

                int numCommon = 0;
                for (int i = 0; i < s1Length; i++)
                {
                    // get the index range to search in terms of aString2
                    int start = Math.Max(0, i - halfLength);
                    int end = Math.Min(i + halfLength + 1, s2Length);

                    for (int j = start; j < end; j++)
                    {
                        // found match
                        if (!match2[j] && aString1[i] == aString2[j])
                        {
                            match1[i] = true;
                            match2[j] = true;
                            numCommon++;
                            break;
                        }
                    }
                }

                if (numCommon == 0)
                {
                    return 0;
                }

                // work out the number of transpositions
                int k = 0;
                int numTranspositions = 0;
                int j2;
                for (int i = 0; i < s1Length; i++)
                {
                    if (!match1[i])
                    {
                        continue;
                    }

                    // k keeps the next unconsumed position in aString2, so matched characters are
                    // paired in order. Each mismatch in that pairing counts as half a
                    // transposition.
                    j2 = k;
                    while (j2 < s2Length)
                    {
                        if (!match2[j2])
                        {
                            ++j2;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // This indexing is safe, since the number of matched positions is the same in
                    // both strings.
                    if (aString1[i] != aString2[j2])
                    {
                        numTranspositions++;
                    }

                    j2 = j2 + 1;
                    k = j2;
                }

                // divide by two - necessary as we count all of the letters each time they
                // are found twice - once as the source char and once as the matching char
                numTranspositions = numTranspositions / 2;

                /*
                 * following the original paper (with correction below - see Wikipedia):
                 *
                 * common chars / string length             (f)
                 * common chars / string length             (f)
                 * common chars  - transpositions           (c - t)
                 * ------ + ------ + --------------- * 1/3 = ----------------------------
                 *
                 *  3         3         common chars
                 *
                 * As Winkler (http://www.census.gov/srd/papers/pdf/rw2000-5.pdf) and
                 * Wikipedia (http://en.wikipedia.org/wiki/Jaro-Winkler) both suggest the
                 * transposition should be numTranspositions/2
                 */
                double numCommonD = numCommon;
                // For "MARTHA" and "MARHTA": 6 common characters and 1 transposition give (6/6 +
                // 6/6 + 5/6) / 3 = 0.944.
                double score = (numCommonD / s1Length + numCommonD / s2Length + (numCommon - numTranspositions)
                                                                                / numCommonD) / 3.0;

                // only go through jaro-winkler if the agreement weight surpasses the threshold
                if (score <= mWeightThreshold)
                {
                    return score;
                }

                // over a threshold - use jaro-winkler

                // length of common prefix
                var prefixLength = Math.Min(mNumChars, Math.Min(aString1.Length, aString2.Length));

                int n;
                for (n = 0; n < prefixLength && aString1[n] == aString2[n]; n++)
                {
                }

                // return if first character was not the same - the jaro winkler formula
                // will take the same score as it will be zero
                if (n == 0)
                {
                    return score;
                }

                // Each shared leading character, up to 4, raises the score by a tenth of the
                // remaining gap. For 0.944 with prefix 3: 0.944 + 0.3*0.056 = 0.961. The result
                // never exceeds 1.0.
                return score + 0.1 * n * (1.0 - score);
            }
        }
    }
}
