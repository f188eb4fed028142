/*
 * Command-line entry point: removes the two flags, parses every word after the command as an
 * integer, picks an Evaluator job by command and count of numbers, creates the output folders,
 * then runs the job, returning 0, or 1 with a usage message.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PredictionWithClustering
{
    class Program
    {
        public static int Main(String[] args)
        {
            List<String> words = new List<String>(args);
            // The flag is on by default, so removing it turns clustering load intensity off;
            // Remove drops only its first occurrence.
            Boolean clusLoadIntensity = !words.Remove("--no-clus-load-intensity");
            Boolean cfLoadIntensity = words.Remove("--cf-load-intensity");
            // Word 0 is the command; Math.Max keeps the array empty when no words remain.
            int[] n = new int[Math.Max(words.Count - 1, 0)];
            Boolean numbers = true;
            for (int i = 0; i < n.Length; i++)
                numbers &= int.TryParse(words[i + 1], out n[i]);
            Evaluator evaluator = new Evaluator(clusLoadIntensity, cfLoadIntensity);
            Action job = null;
            // a job is its command and how many numbers it takes
            switch ((words.Count > 0 ? words[0] : "") + n.Length)
            {
                case "prepare0": job = evaluator.prepareDensities; break;
                case "entire1": job = () => evaluator.evaluateEntireTables(n[0]); break;
                case "density0": job = evaluator.evaluateDensityImpact; break;
                case "accuracy1": job = () => evaluator.evaluateClusteringAccuracy(n[0]); break;
                case "clusters4": job = () => evaluator.evaluateNumberOfClusters(n[0], n[1], n[2], n[3]); break;
            }
            // A non-integer argument can still select a job, since TryParse left 0 in its slot, so
            // it is rejected here.
            if (!numbers || job == null)
            {
                Console.Error.WriteLine("usage: prepare | entire D | density | accuracy R | clusters D START END STEP"
                    + " [--no-clus-load-intensity] [--cf-load-intensity]");
                return 1;
            }
            // Folders are created only after the arguments pass, just before the job runs.
            foreach (String folder in new String[] { "densities", "output", "tables/real", "tables/hybrid", "tables/ipcc", "tables/upcc", "tables/clus" })
                Directory.CreateDirectory(folder);
            job();
            return 0;
        }
    }
}
