/*
 * Runs experiments that compare a clustering predictor with hybrid, iPCC and uPCC predictors on a
 * 4-D table of 50 × 7 × 7 × 7 values. Two lists of flat indices, clusDensity and cfDensity, mark
 * which entries count as known. updateMaskFields turns them into the maskClus and maskCf arrays
 * that the predictors receive. Each evaluate method loads the table through DataLoader, derives
 * the CF view with createStatisticsCf where needed, loads or draws the densities, builds the
 * predictors and hands the metrics to DataWritter. statisticsReal must be loaded before
 * createStatisticsCf or getRealTable reads it, and the density must be set before the predictors
 * are built.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace PredictionWithClustering
{
    class Evaluator
    {
        private DataLoader dl;
        private DataWritter dw;
        /// <summary>
        /// Sizes of the table: 50 in the first index, 7 in each of the other three.
        /// </summary>
        private static int RANK = 7;
        private static int U_RANK = 50;
        public int status = 0;
        private int currentDensity;
        /// <summary>
        /// When true, the CF table keeps all RANK layers of the second index; when false, only
        /// layer 0 of statisticsCf and maskCf is filled.
        /// </summary>
        private Boolean cfLoadIntensity = false;
        /// <summary>
        /// Flat indices of known entries; an empty list makes every mask entry true.
        /// </summary>
        private ArrayList clusDensity = new ArrayList();
        private ArrayList cfDensity = new ArrayList();
        /// <summary>
        /// Flat indices scored by calculateRMSE and calculateMAE, using weights 343, 49, 7 and 1
        /// for the four indices.
        /// </summary>
        private ArrayList testingSet = new ArrayList();
        private ArrayList missingParam = new ArrayList();
        
        /// <summary>
        /// Also passed to DataLoader.loadData, and when false it limits getForHybrid and
        /// generateAll to layer 0.
        /// </summary>
        private Boolean clusLoadIntensity = true;
        
        private int numberOfClusters = RANK;

        
        /// <summary>
        /// statisticsReal is indexed [u, i, s1, s2]; the other tables merge the last two into s =
        /// s1*RANK + s2, so s1=2, s2=3 gives s=17.
        /// </summary>
        private double[,,,] statisticsReal = new double[U_RANK, RANK, RANK, RANK];
        private double[,,] statisticsCf = new double[U_RANK, RANK, RANK * RANK];
        /// <summary>
        /// A true entry is one the predictor may see as known.
        /// </summary>
        private Boolean[,,,] maskClus = new Boolean[U_RANK, RANK, RANK, RANK];
        private Boolean[,,] maskCf = new Boolean[U_RANK, RANK, RANK * RANK];

        
        /// <summary>
        /// Keeps the defaults: clustering load intensity on, CF load intensity off.
        /// </summary>
        public Evaluator() { }
        public Evaluator(Boolean clusLoadIntensity, Boolean cfLoadIntensity)
        {
            this.clusLoadIntensity = clusLoadIntensity;
            this.cfLoadIntensity = cfLoadIntensity;
        }

        /// <summary>
        /// Builds and saves density lists for 5, 10, … 50 percent. Each density is cleared first
        /// and den rises, so setDensity always takes its growing branch and draws each set from
        /// nothing.
        /// </summary>
        public void prepareDensities()
        {
            for (int den = 5; den < 51; den += 5)
            {
                clearDensity();
                setDensity(den);
                saveDensity();
                Console.WriteLine("Current density = " + den);
            }
        }

        /// <summary>
        /// Needs the density files made by prepareDensities, since loadDensity reads them. The
        /// error is taken over every cell, known ones included, and divided by 50*7*7*7 = 17150,
        /// which is the number of loop steps.
        /// </summary>
        public void evaluateEntireTables(int density)
        {
            dl = new DataLoader();
            statisticsReal = dl.loadData(clusLoadIntensity);
            createStatisticsCf();
            loadDensity(density);
            GenericPrediction gpHybrid = new HybridPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
            GenericPrediction gpIpcc = new iPCCPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
            GenericPrediction gpUpcc = new uPCCPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
            GenericPrediction gpClus = new ClusteringPrediction(statisticsReal, maskClus, true, numberOfClusters);
            double[,,] real = this.getRealTable();
            double[,,] predictedClus = gpClus.calculatePredictions();
            double[,,] predictedHybrid = gpHybrid.calculatePredictions();
            double[,,] predictedIpcc = gpIpcc.calculatePredictions();
            double[,,] predictedUpcc = gpUpcc.calculatePredictions();
            double rmseHybrid = 0, rmseIpcc = 0, rmseUpcc = 0, rmseClus = 0;
            for (int u = 0; u < U_RANK; u++)
                for (int i = 0; i < RANK; i++)
                    for (int j = 0; j < RANK * RANK; j++)
                    {
                        rmseHybrid += Math.Pow(predictedHybrid[u, i, j] - real[u, i, j], 2);
                        rmseIpcc += Math.Pow(predictedIpcc[u, i, j] - real[u, i, j], 2);
                        rmseUpcc += Math.Pow(predictedUpcc[u, i, j] - real[u, i, j], 2);
                        rmseClus += Math.Pow(predictedClus[u, i, j] - real[u, i, j], 2);
                    }
            rmseHybrid = Math.Sqrt(rmseHybrid / (U_RANK * RANK * RANK * RANK));
            rmseIpcc = Math.Sqrt(rmseIpcc / (U_RANK * RANK * RANK * RANK));
            rmseUpcc = Math.Sqrt(rmseUpcc / (U_RANK * RANK * RANK * RANK));
            rmseClus = Math.Sqrt(rmseClus / (U_RANK * RANK * RANK * RANK));
            Console.WriteLine(rmseHybrid);
            Console.WriteLine(rmseIpcc);
            Console.WriteLine(rmseUpcc);
            Console.WriteLine(rmseClus);
            dw = new DataWritter();
            dw.saveAtSpecificDensity(clusLoadIntensity, cfLoadIntensity, density, new double[] { rmseClus, rmseHybrid, rmseIpcc, rmseUpcc });
        }

        public void evaluateDensityImpact()
        {
            // Ten slots for densities 5 to 50; slot den/5 - 1 maps 5 to 0 and 50 to 9.
            double[] hybridRMSE = new double[10];
            double[] ipccRMSE = new double[10];
            double[] upccRMSE = new double[10];
            double[] clusRMSE = new double[10];
            double[] hybridMAE = new double[10];
            double[] ipccMAE = new double[10];
            double[] upccMAE = new double[10];
            double[] clusMAE = new double[10];
            double[] clusTime = new double[10];
            double[] hybridTime = new double[10];
            double[] ipccTime = new double[10];
            dl = new DataLoader();
            statisticsReal = dl.loadData(clusLoadIntensity);
            createStatisticsCf();
            // Scores every entry, or only layer 0 when clusLoadIntensity is false.
            generateAll();
            DataWritter dw = new DataWritter();
            if (clusLoadIntensity)
                dw.exportTable(this.getRealTable(), "real", "");
            Stopwatch sw = new Stopwatch();
            for (int den = 5; den < 51; den += 5)
            {
                loadDensity(den);
                GenericPrediction gpHybrid = new HybridPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
                GenericPrediction gpIpcc = new iPCCPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
                GenericPrediction gpUpcc = new uPCCPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
                sw.Reset();
                sw.Start();
                GenericPrediction gpClus = new ClusteringPrediction(statisticsReal, maskClus, true, numberOfClusters);
                sw.Stop();
                // clusTime holds only the time taken to build the clustering predictor at this
                // density.
                clusTime[den / 5 - 1] = sw.ElapsedMilliseconds;
                sw.Reset();
                sw.Start();
                hybridRMSE[den / 5 - 1] = gpHybrid.calculateRMSE(testingSet);
                sw.Stop();
                ipccTime[den / 5 - 1] = sw.ElapsedMilliseconds;
                sw.Reset();
                ipccRMSE[den / 5 - 1] = gpIpcc.calculateRMSE(testingSet);
                upccRMSE[den / 5 - 1] = gpUpcc.calculateRMSE(testingSet);
                sw.Start();
                clusRMSE[den / 5 - 1] = gpClus.calculateRMSE(testingSet);
                sw.Stop();
                hybridTime[den / 5 - 1] = sw.ElapsedMilliseconds;
                hybridMAE[den / 5 - 1] = gpHybrid.calculateMAE(testingSet);
                ipccMAE[den / 5 - 1] = gpIpcc.calculateMAE(testingSet);
                upccMAE[den / 5 - 1] = gpUpcc.calculateMAE(testingSet);
                clusMAE[den / 5 - 1] = gpClus.calculateMAE(testingSet);
                // Tables are exported only in load-intensity mode, when the predictions cover all
                // layers.
                if (clusLoadIntensity)
                {
                    dw.exportTable(gpHybrid.calculatePredictions(), "hybrid", den.ToString());
                    dw.exportTable(gpIpcc.calculatePredictions(), "ipcc", den.ToString());
                    dw.exportTable(gpUpcc.calculatePredictions(), "upcc", den.ToString());
                    dw.exportTable(gpClus.calculatePredictions(), "clus", den.ToString());
                }
                Console.WriteLine("Current density = " + den);
            }
            dw.writeEvaluateDensityImpact(clusLoadIntensity, cfLoadIntensity, new double[][] { clusMAE, hybridMAE, ipccMAE, upccMAE },
                new double[][] { clusRMSE, hybridRMSE, ipccRMSE, upccRMSE });
            dw.writeEvaluateTimeDensityImpact(clusLoadIntensity, cfLoadIntensity, new double[][] { clusTime, hybridTime, ipccTime });
        }

        /// <summary>
        /// For each repeat and each density it draws random known entries, builds a clustering
        /// predictor, and checks where each of the 49 services is placed. Misplacements are counted
        /// by how far the given cluster is from the expected one. After the last repeat the counts
        /// become percentages. With repeat 0 the loops are skipped and all values written are zero.
        /// </summary>
        public void evaluateClusteringAccuracy(int repeat)
        {
            dl = new DataLoader();
            statisticsReal = dl.loadData(clusLoadIntensity);
            double[] accError = new double[10];
            double[] distError1 = new double[10];
            double[] distError2 = new double[10];
            double[] distError3 = new double[10];
            double[] distErrorOther = new double[10];
            for(int r = 0; r < repeat; r++)
            {
                for (int den = 5; den < 51; den += 5)
                {
                    // Within a repeat the densities rise, so the lists grow. At the start of the
                    // next repeat density 5 is below the current 50, so the shrink branch trims
                    // the same lists.
                    this.setDensity(den);
                    GenericPrediction gpClus = new ClusteringPrediction(statisticsReal, maskClus, true, numberOfClusters);
                    for (int wsFirst = 0; wsFirst < RANK * RANK; wsFirst++)
                    {
                        // The service number is split into a class and a label, and the pair is
                        // swapped: wsFirst=10 gives firstClass 1 and labelInSecond 3, so service
                        // 3*7+1 = 22 is checked against cluster 1.
                        int firstClass = wsFirst / RANK;
                        int labelInSecond = wsFirst - firstClass * RANK;
                        int wsIntoSecond = labelInSecond * RANK + firstClass;
                        int realClassOfWs1InClus = gpClus.getClusterForService(wsIntoSecond);
                        int dist = Math.Abs(realClassOfWs1InClus - firstClass);
                        if(dist != 0)
                        {
                            accError[den / 5 - 1]++;
                            switch (dist)
                            {
                                case 1: distError1[den / 5 - 1]++; break;
                                case 2: distError2[den / 5 - 1]++; break;
                                case 3: distError3[den / 5 - 1]++; break;
                                default: distErrorOther[den / 5 - 1]++; break;
                            }
                        }
                    }
                    // Runs once per density, after its last repeat, and divides by repeat*49
                    // trials: 7 errors over 2 repeats gives 100*7/98 ≈ 7.14 percent.
                    if (r == repeat - 1)
                    {
                        accError[den / 5 - 1] = 100 * accError[den / 5 - 1] / (repeat * RANK * RANK);
                        distError1[den / 5 - 1] = 100 * distError1[den / 5 - 1] / (repeat * RANK * RANK);
                        distError2[den / 5 - 1] = 100 * distError2[den / 5 - 1] / (repeat * RANK * RANK);
                        distError3[den / 5 - 1] = 100 * distError3[den / 5 - 1] / (repeat * RANK * RANK);
                        distErrorOther[den / 5 - 1] = 100 * distErrorOther[den / 5 - 1] / (repeat * RANK * RANK);
                    }
                }
                Console.WriteLine("Current repeat:" + r);

            }
            dw = new DataWritter();
            dw.writeClusteringEvaluation(repeat, new double[][] { accError, distError1, distError2, distError3, distErrorOther });
        }

        /// <summary>
        /// step must be positive and end at least start. Slot count: start 2, end 20, step 3 gives
        /// (18/3)+1 = 7 slots for 2, 5, … 20.
        /// </summary>
        public void evaluateNumberOfClusters(int density, int start, int end, int step)
        {
            int numberOfI = ((end - start) / step) + 1;
            double[] hybridRMSE = new double[numberOfI];
            double[] ipccRMSE = new double[numberOfI];
            double[] upccRMSE = new double[numberOfI];
            double[] clusRMSE = new double[numberOfI];
            double[] hybridMAE = new double[numberOfI];
            double[] ipccMAE = new double[numberOfI];
            double[] upccMAE = new double[numberOfI];
            double[] clusMAE = new double[numberOfI];
            double[] clusTime = new double[numberOfI];
            double[] hybridTime = new double[numberOfI];
            double[] ipccTime = new double[numberOfI];
            dl = new DataLoader();
            statisticsReal = dl.loadData(clusLoadIntensity);
            createStatisticsCf();
            generateAll();
            DataWritter dw = new DataWritter();
            Stopwatch sw = new Stopwatch();
            loadDensity(density);
            // The CF predictors do not depend on the cluster count, so they are scored once and
            // their results copied into every slot.
            GenericPrediction gpHybrid = new HybridPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
            GenericPrediction gpIpcc = new iPCCPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
            GenericPrediction gpUpcc = new uPCCPrediction(statisticsCf, maskCf, statisticsReal, cfLoadIntensity);
            sw.Start();
            double hybridRMSETmp = gpHybrid.calculateRMSE(testingSet);
            sw.Stop();
            double ipccRMSETmp = gpIpcc.calculateRMSE(testingSet);
            double upccRMSETmp = gpUpcc.calculateRMSE(testingSet);
            double hybridMAETmp = gpHybrid.calculateMAE(testingSet);
            double ipccMAETmp = gpIpcc.calculateMAE(testingSet);
            double upccMAETmp = gpUpcc.calculateMAE(testingSet);
            double hybridTimeTmp  = sw.ElapsedMilliseconds;
            sw.Reset();
            // i/step - cutter equals the loop count k for i = start + k*step even when start is
            // not a multiple of step: with start 4 and step 3, cutter is 1, and 4 gives slot 0
            // while 7 gives slot 1.
            int cutter = start / step;
            
            for (int i = start; i <= end; i += step)
            {
                sw.Start();
                GenericPrediction gpClus = new ClusteringPrediction(statisticsReal, maskClus, true, i);
                sw.Stop();
                clusTime[i / step - cutter] = sw.ElapsedMilliseconds;
                hybridRMSE[i / step - cutter] = hybridRMSETmp;
                ipccRMSE[i / step - cutter] = ipccRMSETmp;
                upccRMSE[i / step - cutter] = upccRMSETmp;
                ipccTime[i / step - cutter] = hybridTimeTmp;
                sw.Reset();
                sw.Start();
                clusRMSE[i / step - cutter] = gpClus.calculateRMSE(testingSet);
                sw.Stop();
                hybridTime[i / step - cutter] = sw.ElapsedMilliseconds;

                hybridMAE[i / step - cutter] = hybridMAETmp;
                ipccMAE[i / step - cutter] = ipccMAETmp;
                upccMAE[i / step - cutter] = upccMAETmp;

                clusMAE[i / step - cutter] = gpClus.calculateMAE(testingSet);
                
                Console.WriteLine("Current number of clusters = " + i);
            }
            dw.writeEvaluateNCImpact(clusLoadIntensity, cfLoadIntensity, start, end, step, density,
                new double[][] { clusMAE, hybridMAE, ipccMAE, upccMAE }, new double[][] { clusRMSE, hybridRMSE, ipccRMSE, upccRMSE });
            dw.writeEvaluateTimeNCImpact(clusLoadIntensity, cfLoadIntensity, start, end, step, density, new double[][] { clusTime, hybridTime, ipccTime });
        }

        /// <summary>
        /// Names the files by currentDensity, so setDensity or loadDensity must run first.
        /// </summary>
        private void saveDensity()
        {
            dw = new DataWritter();
            dw.saveDensity(toArray(clusDensity), toArray(cfDensity), currentDensity);
        }

        /// <summary>
        /// Replaces both lists with the stored ones for density d and records d, so a later
        /// setDensity grows or shrinks from that level.
        /// </summary>
        private void loadDensity(int d)
        {
            this.clearDensity();
            dl = new DataLoader();            
            clusDensity.AddRange(dl.loadDensityClus(d));
            cfDensity.AddRange(dl.loadDensityCf(d));
            currentDensity = d;
            updateMaskFields();
        }

        /// <summary>
        /// Target sizes are d percent of each index space, truncated: d=5 gives maxCf = 12250/100 =
        /// 122 and maxClus = 85750/100 = 857. Below the current density, random draws remove
        /// indices that are present until both lists are at their targets. Otherwise random draws
        /// add new ones.
        /// </summary>
        private void setDensity(int d)
        {
            int maxCf = (d * U_RANK * RANK * RANK) / 100;
            int maxClus = (d * U_RANK * RANK * RANK * RANK) / 100;
            Random r = new Random();
            if (d < currentDensity)
            {
                while(clusDensity.Count > maxClus || cfDensity.Count > maxCf)
                {
                    int tmp = r.Next(0, U_RANK * RANK * RANK * RANK);
                    if (clusDensity.Contains(tmp) && clusDensity.Count > maxClus)
                        clusDensity.Remove(tmp);
                    if (cfDensity.Contains(tmp) && cfDensity.Count > maxCf)
                        cfDensity.Remove(tmp);
                }
            }
            else
                while (clusDensity.Count < maxClus || cfDensity.Count < maxCf)
                {
                    int tmp = r.Next(0, U_RANK * RANK * RANK * RANK);
                    if (!clusDensity.Contains(tmp) && clusDensity.Count < maxClus)
                        clusDensity.Add(tmp);
                    // CF indices are taken only from the low end of the range, where
                    // updateMaskFields reads them as u*RANK*RANK + s. Only about one draw in seven
                    // lands there, so the CF list fills more slowly.
                    if (!cfDensity.Contains(tmp) && tmp < U_RANK * RANK * RANK - 1 && cfDensity.Count < maxCf)
                        cfDensity.Add(tmp);
                }
            currentDensity = d;
            updateMaskFields();
        }

        /// <summary>
        /// Empty lists make updateMaskFields mark every entry as known.
        /// </summary>
        private void clearDensity()
        {
            clusDensity.Clear();
            cfDensity.Clear();
            updateMaskFields();
        }

        /// <summary>
        /// Checks every cell against the lists with ArrayList.Contains, a linear scan, so the cost
        /// grows with list size times 17150 cells.
        /// </summary>
        private void updateMaskFields()
        {
            for (int u = 0; u < U_RANK; u++)
                for (int s = 0; s < RANK * RANK; s++)
                    maskCf[u, 0, s] = (cfDensity.Contains(u * RANK * RANK + s) || cfDensity.Count == 0);
            for (int u = 0; u < U_RANK; u++)
                for (int i = 0; i < RANK; i++)
                    for (int j = 0; j < RANK; j++)
                        for (int l = 0; l < RANK; l++)
                        {
                            // Flat index u*343 + i*49 + j*7 + l, so u=1, i=2, j=3, l=4 gives
                            // 343+98+21+4 = 466.
                            Boolean tmp = clusDensity.Contains(u * RANK * RANK * RANK + i * RANK * RANK + j * RANK + l) || clusDensity.Count == 0;
                            maskClus[u, i, j, l] = tmp;
                            // In load-intensity mode maskCf is overwritten on all layers, layer 0
                            // too, with the clustering mask, so cfDensity has no effect there.
                            if (cfLoadIntensity)
                                maskCf[u, i, j * RANK + l] = tmp;
                        }
        }

        /// <summary>
        /// Fills statisticsCf from statisticsReal, so loadData must run first. It copies every
        /// layer when cfLoadIntensity is set, or else puts an average into layer 0.
        /// </summary>
        private void createStatisticsCf()
        {
            for (int u = 0; u < U_RANK; u++)
                for (int s = 0; s < RANK * RANK; s++)
                    if (cfLoadIntensity)
                        for (int i = 0; i < RANK; i++)
                        {
                            int s1 = s / RANK;
                            int s2 = s - s1 * RANK;
                            statisticsCf[u, i, s] = statisticsReal[u, i, s1, s2];
                        }
                    else
                        statisticsCf[u, 0, s] = getForHybrid(u, s);
        }

        /// <summary>
        /// Averages entry (s1, s2) of user u over all RANK layers, or over layer 0 alone when
        /// clusLoadIntensity is false; -1 is returned only if no layer was counted.
        /// </summary>
        private double getForHybrid(int u, int s)
        {
            double sum = 0;
            int check = 0;
            int s1 = s / RANK;
            int s2 = s - s1 * RANK;

            for (int i = 0; i < RANK && (clusLoadIntensity || i < 1); i++)
            {
                sum += statisticsReal[u, i, s1, s2];
                check++;
            }
            if (check != 0)
                return sum / check;
            return -1;
        }

        private String[] toArray(ArrayList l)
        {
            String[] result = new String[l.Count];
            // ToArray(typeof(int)) throws InvalidCastException if any element is not a boxed int.
            int[] indexes = (int[])l.ToArray(typeof(int));
            for(int i = 0; i < indexes.Length; i++)
            {
                result[i] = indexes[i].ToString();
            }
            return result;
        }

        /// <summary>
        /// Reshapes statisticsReal into the [u, i, s] form of the prediction tables, so the two can
        /// be compared cell by cell.
        /// </summary>
        private double[,,] getRealTable()
        {
            double[,,] result = new double[U_RANK, RANK, RANK * RANK];
            for (int u = 0; u < U_RANK; u++)
                for (int i = 0; i < RANK; i++)
                    for (int j = 0; j < RANK * RANK; j++)
                    {
                        int s1 = j / RANK;
                        int s2 = j - s1 * RANK;
                        result[u, i, j] = statisticsReal[u, i, s1, s2];
                    }
            return result;
        }

        private void generateAll()
        {
            testingSet.Clear();
            for (int u = 0; u < U_RANK; u++)
                for (int i = 0; i < RANK; i++)
                    for (int j = 0; j < RANK; j++)
                        for (int l = 0; l < RANK && (clusLoadIntensity || l < 1); l++)
                                testingSet.Add((u * RANK * RANK * RANK) + (l * RANK * RANK) + (i * RANK) + j);
        }

        private void generateRands(int n)
        {
            // A request smaller than the current set starts again from empty; a larger one tops
            // the set up.
            if (n < testingSet.Count) 
                testingSet.Clear();
            Random r = new Random();
            while(testingSet.Count < n)
                {
                    // Draws only from 0 to 2400 (RANK^4), so n above 2401 can never be reached and
                    // the loop would not end.
                    int tmp = r.Next(0, RANK * RANK * RANK * RANK);
                    if (!testingSet.Contains(tmp))
                        testingSet.Add(tmp);
                }
            
        }

        private void generateForLoad(int l)
        {
            // Selects the 343 indices whose weight-49 part equals layer l, for u from 0 to RANK-1.
            testingSet.Clear();
            for (int u = 0; u < RANK; u++)
                for (int i = 0; i < RANK; i++)
                        for (int j = 0; j < RANK; j++)
                            testingSet.Add((u * RANK * RANK * RANK) + (l * RANK * RANK) + (i * RANK) + j);
        }

        /// <summary>
        /// Selects indices whose weight-7 part equals sc, for u and i from 0 to RANK-1.
        /// </summary>
        private void generateForClass(int sc)
        {
            testingSet.Clear();
            for (int u = 0; u < RANK; u++)
                for (int i = 0; i < RANK; i++)
                    for (int j = 0; j < RANK; j++)
                        testingSet.Add((u * RANK * RANK * RANK) + (i * RANK * RANK) + (sc * RANK) + j);
        }

        /// <summary>
        /// Removes tenPercent elements from missingParam, picked at random through testingSet. Only
        /// draws that are found in missingParam count, so at least that many of them must be shared
        /// or the loop does not end.
        /// </summary>
        private void RemoveFromMissing(int tenPercent)
        {
            int howMany = tenPercent;
            Random r = new Random();
            while(howMany != 0)
            {
                int indexInMissing = r.Next(testingSet.Count);
                int elementToTest = (int)testingSet[indexInMissing];
                if (missingParam.Contains(elementToTest))
                {
                    missingParam.Remove(elementToTest);
                    howMany--;
                }
            }
        }
    }
}
