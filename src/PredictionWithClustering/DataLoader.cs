/*
 * Loads input from text files under the working directory: a four-dimensional array of doubles
 * from one tab-separated data file, and integer lists from per-density files. Each call rereads
 * its file and keeps no state.
 */
using System;
using System.IO;
using System.Globalization;

namespace PredictionWithClustering
{
    class DataLoader
    {    
        private static int RANK = 7;
        private static int U_RANK = 50;

        private string inputData = @"/input/data.txt";
        private string currentDirectory = Environment.CurrentDirectory;

        public DataLoader() { }

        /// <summary>
        /// Reads RANK groups of U_RANK lines and skips one line after each group, so input line
        /// sl*51+u fills source[u, sl, *, *]; for example, input[51] is sl=1, u=0.
        /// </summary>
        public double[, , , ] loadData(bool loadIntensity)
        {
            double[,,,] source = new double[U_RANK,RANK,RANK,RANK];
            string[] input = File.ReadAllLines(this.currentDirectory + inputData);

            int index = 0;
            for (int sl = 0; sl < RANK; sl++)
            {
                for (int u = 0; u < U_RANK; u++)
                {
                    string[] lines = input[index].Split(new char[] { '\t' });
                    for (int ss = 0; ss < RANK; ss++)
                    {
                        for (int st = 0; st < RANK; st++)
                        {
                            // Column ss*RANK+st maps row-major onto the last two indices, so
                            // column 10 gives ss=1, st=3.
                            source[u, sl, ss, st] = Convert.ToDouble(lines[ss * RANK + st], CultureInfo.InvariantCulture);
                        }
                    }
                    index++;
                }
                index++;
            }
            return source;
        }

        /// <summary>
        /// Parses one integer per line of densities/densityClus_&lt;density&gt;.txt; a blank or
        /// non-numeric line throws.
        /// </summary>
        public int[] loadDensityClus(int density)
        {
            string path = this.currentDirectory + "/densities/";
            string[] input = File.ReadAllLines(path + "densityClus_" + density + ".txt");

            int[] density_new = new int[input.Length];

            for (int index = 0; index < input.Length; index++)
            {
                density_new[index] = Convert.ToInt32(input[index]);
            }
            return density_new;
        }

        /// <summary>
        /// Works like loadDensityClus but reads the densityCf_ file.
        /// </summary>
        public int[] loadDensityCf(int density)
        {
            string path = this.currentDirectory + "/densities/";
            string[] input = File.ReadAllLines(path + "densityCf_" + density + ".txt");

            int[] density_new = new int[input.Length];

            for (int index = 0; index < input.Length; index++)
            {
                density_new[index] = Convert.ToInt32(input[index]);
            }
            return density_new;
        }
    }
}
