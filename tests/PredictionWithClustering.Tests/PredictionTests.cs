/*
 * Unit-tests the prediction and clustering classes on small synthetic arrays of 50 users, 7 loads
 * and 49 services, and the writer on one small output file. Most prediction tests fill only load
 * 0, hide one cell of user 0 and build data where one group of rows rises while the other falls,
 * so a correlation-based predictor can recover the hidden value only from the right neighbours.
 * The clustering tests use items whose cluster can be worked out by hand, and the writer test
 * compares a whole written file line by line.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace PredictionWithClustering.Tests
{
    public class PredictionTests
    {
        // user 0's cell at service 5 (class 0, service 5) is the one hidden
        private const int HIDDEN = 5;

        // a CF table with only load 0 filled, as the Evaluator makes it when cfLoadIntensity is false
        private static double[,,] loadZero(Func<int, int, double> value, out bool[,,] mask)
        {
            double[,,] source = new double[50, 7, 49];
            mask = new bool[50, 7, 49];
            for (int u = 0; u < 50; u++)
                for (int s = 0; s < 49; s++)
                {
                    source[u, 0, s] = value(u, s);
                    // The mask is true at load 0 for every cell except user 0 at service 5; loads
                    // 1 to 6 stay zero and masked out.
                    mask[u, 0, s] = u != 0 || s != HIDDEN;
                }
            return source;
        }

        // services below 25 rise with the user, the others fall with it; user 0 stands out at 0.9 on the first ones
        private static double[,,] servicesAlike(out bool[,,] mask)
        {
            // For example, user 10 gets 0.2 + 0.4 * 10 / 49 ≈ 0.282 below service 25 and ≈ 0.718
            // above it, while user 0 gets 0.9 and 0.1, so the hidden cell's true value is 0.9.
            return loadZero((u, s) => s < 25 ? level(u, 0, 49) : 1 - level(u, 0, 49), out mask);
        }

        private static double level(int i, int standsOut, int last)
        {
            // Rises from 0.2 at index 0 to 0.6 at index last, except that index standsOut is set
            // to 0.9.
            return i == standsOut ? 0.9 : 0.2 + 0.4 * i / last;
        }

        [Fact]
        public void ShownCellsComeBackAsTheyAre()
        {
            double[,,] source = new double[50, 7, 49];
            bool[,,] mask = new bool[50, 7, 49];
            for (int u = 0; u < 50; u++)
                for (int l = 0; l < 7; l++)
                    for (int s = 0; s < 49; s++)
                    {
                        // Values cycle through 0 to 0.9 in steps of 0.1, and the mask hides every
                        // cell whose index sum is a multiple of 3.
                        source[u, l, s] = (u + 3 * l + 7 * s) % 10 / 10.0;
                        mask[u, l, s] = (u + l + s) % 3 != 0;
                    }
            foreach (GenericPrediction p in new GenericPrediction[] { new HybridPrediction(source, mask, null, true),
                new iPCCPrediction(source, mask, null, true), new uPCCPrediction(source, mask, null, true) })
            {
                double[,,] predicted = p.calculatePredictions();
                for (int u = 0; u < 50; u++)
                    for (int l = 0; l < 7; l++)
                        for (int s = 0; s < 49; s++)
                            if (mask[u, l, s])
                                Assert.Equal(source[u, l, s], predicted[u, l, s]);
            }
        }

        [Fact]
        public void IpccFollowsTheSimilarServicesAndLoadZeroServesEveryLoad()
        {
            double[,,] source = servicesAlike(out bool[,,] mask);
            GenericPrediction ipcc = new iPCCPrediction(source, mask, null, false);
            Assert.Equal(0.9, ipcc.predictionInPoint(0, 0, 0, HIDDEN), 0.02);
            // Only load 0 holds data, yet a prediction at load 6 must be identical to one at load
            // 0.
            Assert.Equal(ipcc.predictionInPoint(0, 0, 0, HIDDEN), ipcc.predictionInPoint(0, 6, 0, HIDDEN));
        }

        [Fact]
        public void UpccFollowsTheSimilarUsers()
        {
            // users below 25 rise with the service, the others fall with it; service 5 stands out at 0.9
            double[,,] source = loadZero((u, s) => u < 25 ? level(s, HIDDEN, 48) : 1 - level(s, HIDDEN, 48), out bool[,,] mask);
            Assert.Equal(0.9, new uPCCPrediction(source, mask, null, false).predictionInPoint(0, 0, 0, HIDDEN), 0.02);
            // IPCC, following services rather than users, must not recover the 0.9 here.
            Assert.InRange(new iPCCPrediction(source, mask, null, false).predictionInPoint(0, 0, 0, HIDDEN), 0, 0.7);
        }

        [Fact]
        public void HybridBlendsUpccAndIpcc()
        {
            double[,,] source = servicesAlike(out bool[,,] mask);
            double upcc = new uPCCPrediction(source, mask, null, false).predictionInPoint(0, 3, 0, HIDDEN);
            double ipcc = new iPCCPrediction(source, mask, null, false).predictionInPoint(0, 3, 0, HIDDEN);
            // UPCC stays below 0.7 here, so the blend differs from both inputs and the check below
            // tests the weights.
            Assert.InRange(upcc, 0, 0.7);
            // The hybrid must equal the half-and-half blend within 1e-12.
            Assert.Equal(0.5 * upcc + 0.5 * ipcc, new HybridPrediction(source, mask, null, false).predictionInPoint(0, 3, 0, HIDDEN), 1e-12);
        }
    }

    public class ClusteringTests
    {
        [Fact]
        public void ItemsMoveToTheirNearestCentre()
        {
            // centres 0 (item 0) and 10 (item 6); item 1 joins the second, which the items at 20 then pull away from it
            ArrayList vectors = new ArrayList();
            foreach (double v in new double[] { 0, 5.5, 20, 20, 20, 20, 10 })
                vectors.Add(new double[] { v });
            // Item 1 at 5.5 starts 4.5 from 10 and 5.5 from 0; if the second centre becomes the
            // mean of its items, 95.5 / 6 ≈ 15.9, it is 10.4 away and item 1 ends in cluster 0.
            Assert.Equal(0, new Clustering(vectors, 0, false, 2).getClusterIdForItem(1));
        }

        [Fact]
        public void EqualUsersGetTheirValueAtEveryLoadWithoutLoadIntensity()
        {
            // even users measure 0.5 everywhere, odd ones 0.9; the rounded means of equal vectors leave some of the 7 clusters empty
            double[,,,] source = new double[50, 7, 7, 7];
            bool[,,,] mask = new bool[50, 7, 7, 7];
            for (int u = 0; u < 50; u++)
                for (int l = 0; l < 7; l++)
                    for (int s = 0; s < 49; s++)
                    {
                        // Each of the 49 services maps to a 7 by 7 position, s / 7 and s % 7, so
                        // service 5 sits at [0, 5].
                        source[u, l, s / 7, s % 7] = u % 2 == 0 ? 0.5 : 0.9;
                        // Hides user 0 at service 5 on every load.
                        mask[u, l, s / 7, s % 7] = u != 0 || s != 5;
                    }
            // User 0 is even, so its hidden value at load 3 must be 0.5.
            Assert.Equal(0.5, new ClusteringPrediction(source, mask, false, 7).predictionInPoint(0, 3, 0, 5), 1e-9);
        }
    }

    public class DataWritterTests
    {
        [Fact]
        public void WritesEachSeriesAsAWolframLine()
        {
            using (new WorkingDirectory())
            {
                // The output folder must exist before the writer runs.
                Directory.CreateDirectory("output");
                new DataWritter().writeEvaluateTimeDensityImpact(true, false, new double[][] { new double[] { 1, 2.5 }, new double[] { 0.25, 0.00001 } });
                // The flags appear as TRUE and FALSE header lines after an empty first line, 1 is
                // written without a decimal part and 0.00001 as 1*^-05.
                Assert.Equal(new String[] { "", "Clus LoadIntensity = TRUE", "CF LoadIntensity = FALSE", "time1 = {1, 2.5};", "time2 = {0.25, 1*^-05};" },
                    File.ReadAllLines("output/DensityImpactTime.txt"));
            }
        }
    }
}
