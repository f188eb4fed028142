/*
 * Writes evaluation results and density index lists as text files under folders of the working
 * directory. Most report methods open a file in output/ in append mode, write a blank separator
 * line, the two load-intensity flags and any run parameters, then the lines returned by the
 * getWolframOutput helpers, and close it. saveDensity and exportTable overwrite their files
 * instead, under densities/ and tables/<type>/. None of the methods creates a folder, so the
 * folders must exist before a call, or the StreamWriter or File call throws.
 */
using System;
using System.IO;

namespace PredictionWithClustering
{
    partial class DataWritter
    {
        /// <summary>
        /// Table sizes used by exportTable, matching those in Evaluator: a table must be at least
        /// [50, 7, 49].
        /// </summary>
        private static int RANK = 7;
        private static int U_RANK = 50;
        /// <summary>
        /// Read once when the instance is built, so a later change of the working directory does
        /// not move where this instance writes.
        /// </summary>
        private String currentDirectory = Environment.CurrentDirectory;
        
        public DataWritter(){}

        /// <summary>
        /// rmse must hold at least four values, read in the order clustering, hybrid, iPCC, uPCC,
        /// which is the order evaluateEntireTables passes.
        /// </summary>
        public void saveAtSpecificDensity(Boolean clusLoadIntensity, Boolean cfLoadIntensity, int density, double[] rmse)
        {
            // Append mode lets repeated runs pile up in one file; the blank line first separates
            // each block from the one before.
            TextWriter tw = new StreamWriter(currentDirectory + "/output/SpecificDensity.txt", true);
            tw.WriteLine();
            tw.WriteLine("Clus LoadIntensity = " + (clusLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("CF LoadIntensity = " + (cfLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("Density = " + density);
            tw.WriteLine("RMSE Values");
            tw.WriteLine("CLUS\tHybrid\tIpcc\tUpcc");
            // String concatenation formats the doubles with the current culture, unlike
            // exportTable, which uses the invariant culture.
            tw.WriteLine(rmse[0] + "\t" + rmse[1] + "\t" + rmse[2] + "\t" + rmse[3]);
            tw.Close();
        }

        /// <summary>
        /// Writes one index per line and overwrites any earlier file; density 15 gives
        /// densityClus_15.txt and densityCf_15.txt.
        /// </summary>
        public void saveDensity(String[] denClus, String[] denCf, int density)
        {
            String path = (currentDirectory + "/densities/");
            System.IO.File.WriteAllLines(path + "densityClus_" + density + ".txt", denClus);
            System.IO.File.WriteAllLines(path + "densityCf_" + density + ".txt", denCf);
        }

        /// <summary>
        /// Each array row is one method's series over the densities, in the order clustering,
        /// hybrid, iPCC, uPCC, as evaluateDensityImpact passes them.
        /// </summary>
        public void writeEvaluateDensityImpact(Boolean clusLoadIntensity, Boolean cfLoadIntensity, double[][] mae, double[][] rmse)
        {
            TextWriter tw = new StreamWriter(currentDirectory + "/output/DensityImpact.txt", true);
            tw.WriteLine();
            tw.WriteLine("Clus LoadIntensity = " + (clusLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("CF LoadIntensity = " + (cfLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("MAE Values");
            foreach(String line in getWolframOutput(mae, "mae"))
                tw.WriteLine(line);
            tw.WriteLine("RMSE Values");
            foreach(String line in getWolframOutput(rmse, "rmse"))
                tw.WriteLine(line);
            tw.Close();
        }

        /// <summary>
        /// start, end, step and density appear only in the header; the arrays carry one value per
        /// cluster count.
        /// </summary>
        public void writeEvaluateNCImpact(Boolean clusLoadIntensity, Boolean cfLoadIntensity, int start, int end, int step, int density, double[][] mae, double[][] rmse)
        {
            TextWriter tw = new StreamWriter(currentDirectory + "/output/NCImpact.txt", true);
            tw.WriteLine();
            tw.WriteLine("Clus LoadIntensity = " + (clusLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("CF LoadIntensity = " + (cfLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("Start cluster = " + start);
            tw.WriteLine("End cluster = " + end);
            tw.WriteLine("Step cluster = " + step);
            tw.WriteLine("Density = " + density);
            tw.WriteLine("MAE Values");
            foreach (String line in getWolframOutput(mae, "mae"))
                tw.WriteLine(line);
            tw.WriteLine("RMSE Values");
            foreach (String line in getWolframOutput(rmse, "rmse"))
                tw.WriteLine(line);
            tw.Close();
        }

        /// <summary>
        /// timeVals rows are clustering, hybrid and iPCC, as the Evaluator passes them.
        /// </summary>
        public void writeEvaluateTimeDensityImpact(Boolean clusLoadIntensity, Boolean cfLoadIntensity, double[][] timeVals)
        {
            TextWriter tw = new StreamWriter(currentDirectory + "/output/DensityImpactTime.txt", true);
            tw.WriteLine();
            tw.WriteLine("Clus LoadIntensity = " + (clusLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("CF LoadIntensity = " + (cfLoadIntensity ? "TRUE" : "FALSE"));
            foreach (String line in getWolframOutputTime(timeVals, "time"))
                tw.WriteLine(line);
            tw.Close();
        }

        public void writeEvaluateTimeNCImpact(Boolean clusLoadIntensity, Boolean cfLoadIntensity, int start, int end, int step, int density, double[][] timeVals)
        {
            TextWriter tw = new StreamWriter(currentDirectory + "/output/NCImpactTime.txt", true);
            tw.WriteLine();
            tw.WriteLine("Clus LoadIntensity = " + (clusLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("CF LoadIntensity = " + (cfLoadIntensity ? "TRUE" : "FALSE"));
            tw.WriteLine("Start cluster = " + start);
            tw.WriteLine("End cluster = " + end);
            tw.WriteLine("Step cluster = " + step);
            tw.WriteLine("Density = " + density);
            foreach (String line in getWolframOutputTime(timeVals, "time"))
                tw.WriteLine(line);
            tw.Close();
        }

        /// <summary>
        /// Writes RANK blocks, one per second index i, each with U_RANK lines of RANK*RANK
        /// tab-separated values and then an empty line. Because i is the outer loop, the file
        /// groups rows by i, not by u as the array is indexed. type "hybrid" with density "15"
        /// gives tables/hybrid/hybrid_den15.txt, and an empty density gives real_den.txt.
        /// </summary>
        public void exportTable(double[,,] table, String type, String density)
        {
            String path = currentDirectory + "/tables/" + type + "/" + type + "_den" + density + ".txt";
            TextWriter tw = new StreamWriter(path);
            for (int i = 0; i < RANK; i++)
            {
                for (int u = 0; u < U_RANK; u++)
                {
                    String buff = "";
                    for (int j = 0; j < RANK * RANK; j++)
                    {
                        
                        // The invariant culture keeps a period as the decimal separator whatever
                        // the machine locale.
                        buff += table[u, i, j].ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // Leaves out the tab after the last value so each line has exactly 49
                        // fields.
                        if (j != (RANK * RANK) - 1)
                            buff += "\t";
                    }
                    tw.WriteLine(buff);
                }
                tw.WriteLine("");
            }
            tw.Close();
        }

        /// <summary>
        /// Unlike the other reports, the blank separator line comes after the block here.
        /// </summary>
        public void writeClusteringEvaluation(int repeat, double[][] values)
        {
            TextWriter tw = new StreamWriter(currentDirectory + "/output/ClusterringAccuracy.txt", true);
            tw.WriteLine("Repeat = " + repeat);
            foreach (String line in getWolframOutputClustering(values))
                tw.WriteLine(line);
            tw.WriteLine();
            tw.Close();
        }
    }
}
