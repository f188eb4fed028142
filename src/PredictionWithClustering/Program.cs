using System;
using System.Collections.Generic;
using System.IO;

namespace PredictionWithClustering
{
    class Program
    {
        private static String[] JOBS = { "prepare0", "entire1", "density0", "accuracy1", "clusters4" };

        public static int Main(String[] args)
        {
            List<String> words = new List<String>(args);
            Boolean clusLoadIntensity = !words.Remove("--no-clus-load-intensity");
            Boolean cfLoadIntensity = words.Remove("--cf-load-intensity");
            int[] n = new int[Math.Max(words.Count - 1, 0)];
            Boolean numbers = true;
            for (int i = 0; i < n.Length; i++)
                numbers &= int.TryParse(words[i + 1], out n[i]);
            // a job is its command and how many numbers it takes
            String job = (words.Count > 0 ? words[0] : "") + n.Length;
            if (!numbers || Array.IndexOf(JOBS, job) < 0)
            {
                Console.Error.WriteLine("usage: prepare | entire D | density | accuracy R | clusters D START END STEP"
                    + " [--no-clus-load-intensity] [--cf-load-intensity]");
                return 1;
            }
            foreach (String folder in new String[] { "densities", "output", "tables/real", "tables/hybrid", "tables/ipcc", "tables/upcc", "tables/clus" })
                Directory.CreateDirectory(folder);
            Evaluator evaluator = new Evaluator(clusLoadIntensity, cfLoadIntensity);
            switch (job)
            {
                case "prepare0": evaluator.prepareDensities(); break;
                case "entire1": evaluator.evaluateEntireTables(n[0]); break;
                case "density0": evaluator.evaluateDensityImpact(); break;
                case "accuracy1": evaluator.evaluateClusteringAccuracy(n[0]); break;
                case "clusters4": evaluator.evaluateNumberOfClusters(n[0], n[1], n[2], n[3]); break;
            }
            return 0;
        }
    }
}
