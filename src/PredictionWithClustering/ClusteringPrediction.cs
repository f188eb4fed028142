/*
 * Predicts values in a four-dimensional user, load and service-coordinate table by replacing each
 * unobserved cell with the average of its user cluster and service cluster. The constructor
 * summarises every user and every one of the RANK*RANK services as a vector of per-load means over
 * observed cells, clusters both sets with Clustering, and fills clusteredData with the observed
 * mean of each pair of user cluster and service cluster. predictionInPoint returns the real value
 * where the mask marks the cell observed and the pair average otherwise, and the error and
 * bulk-prediction methods are built on it.
 */
using System;
using System.Collections;

namespace PredictionWithClustering
{
    class ClusteringPrediction : GenericPrediction
    {
        private Clustering serviceClusters;
        private Clustering userClusters;

        private ArrayList serviceVectors = new ArrayList();
        private ArrayList userVectors = new ArrayList();
        /// <summary>
        /// True marks an observed cell whose value in statisticsReal may be used; the constructor
        /// replaces both initial arrays with its arguments.
        /// </summary>
        private bool[,,,] maskClustering = new bool[U_RANK, RANK, RANK, RANK];
        private double[,,,] statisticsReal = new double[U_RANK, RANK, RANK, RANK];

        private bool loadIntensity;

        /// <summary>
        /// Indexed [user cluster, load, service cluster]; with loadIntensity false only load 0 is
        /// filled.
        /// </summary>
        private double[, ,] clusteredData;

        private int numberOfClusters = RANK;

        public ClusteringPrediction(double[, ,, ] source, bool[,,,] mask, bool loadIntensity, int numberOfClusters)
        {
            maskClustering = mask;
            this.loadIntensity = loadIntensity;
            statisticsReal = source;
            this.numberOfClusters = numberOfClusters;

            // All clustering runs here, so the object can predict as soon as it is constructed.
            calculateClusters();
        }

        public override double predictionInPoint(int u, int l, int sc, int sl)
        {
            if (!maskClustering[u, l, sc, sl])
            {
                // The service id is sl*RANK + sc, the order in which calculateServicesVectors adds
                // vectors, e.g. sl 2, sc 3 gives 17; without load intensity load 0 is read for
                // every l.
                return clusteredData[userClusters.getClusterIdForItem(u), loadIntensity ? l : 0, serviceClusters.getClusterIdForItem(sl * RANK + sc)];
            }
            else
            {
                return statisticsReal[u, l, sc, sl];
            }
        }

        public override int getClusterForService(int serviceId)
        {
            return serviceClusters.getClusterIdForItem(serviceId);
        }

        /// <summary>
        /// Observed test cells predict their own value and add zero error; an empty test set
        /// returns 0.
        /// </summary>
        public override double calculateMAE(ArrayList testingSet)
        {
            int index = 0;
            double rezult = 0;

            foreach (int number in testingSet)
            {
                int[] indexes = convertToIndexes(number);
                double prediction = predictionInPoint(indexes[0], indexes[1], indexes[2], indexes[3]);
                rezult += (Math.Abs(prediction - statisticsReal[indexes[0], indexes[1], indexes[2], indexes[3]]));
                index++;
            }

            if (index == 0)
                return 0;

            return rezult / index;
        }

        /// <summary>
        /// Same decoding as calculateMAE, returning the square root of the mean squared error, or 0
        /// for an empty set.
        /// </summary>
        public override double calculateRMSE(ArrayList testingSet)
        {
            int index = 0;
            double rezult = 0;

            foreach (int number in testingSet)
            {
                int[] indexes = convertToIndexes(number);
                double prediction = predictionInPoint(indexes[0], indexes[1], indexes[2], indexes[3]);
                rezult += (Math.Pow((prediction - statisticsReal[indexes[0], indexes[1], indexes[2], indexes[3]]), 2));
                index++;
            }
            if (index == 0)
                return 0;

            return Math.Sqrt(rezult / index);
        }

        public override double[,,] calculatePredictions()
        {
            double[,,] result = new double[U_RANK, RANK, RANK * RANK];

            for (int u = 0; u < U_RANK; u++)
            {
                for (int l = 0; l < RANK; l++)
                {
                    for (int index = 0; index < RANK * RANK; index++)
                    {
                        int sl = index / RANK;
                        int sc = index - (sl) * RANK;

                        // Each index is split into quotient and remainder by RANK, filling
                        // RANK*RANK service cells per user and load.
                        result[u, l, index] = predictionInPoint(u, l, sl, sc);
                    }
                }
            }
            return result;
        }

        private void calculateServicesVectors()
        {
            // sl-major order makes each vector's list position equal sl*RANK + sc, which becomes
            // its ItemId in Clustering.
            for (int sl = 0; sl < RANK; sl++)
                for (int sc = 0; sc < RANK; sc++)
                {
                    double[] vector = getVectorForService(sl, sc);
                    serviceVectors.Add(vector);
                }
        }

        private double[] getVectorForService(int sl, int sc)
        {
            // One mean per load level, or only load 0 without load intensity; a service never
            // observed at a load gets 0.5.
            double[] vector = loadIntensity ? new double[RANK] : new double[1];
            for (int load = 0; load < RANK; load++)
            {
                if (!loadIntensity)
                    if (load >= 1)
                        break;

                int noTimes = 0;
                double somma = 0;
                for (int u = 0; u < U_RANK; u++)
                    if (maskClustering[u, load, sc, sl])
                    {
                        somma += statisticsReal[u, load, sc, sl];
                        noTimes++;
                    }
                vector[load] = noTimes != 0 ? somma / noTimes : 0.5;
            }

            return vector;
        }

        private void calculateUsersVectors()
        {
            for (int u = 0; u < U_RANK; u++)
            {
                double[] vector = getVectorForUser(u);
                userVectors.Add(vector);
            }
        }

        private double[] getVectorForUser(int u)
        {
            // Each entry is the mean of every observed service cell at that load for this user, or
            // 0.5 when none is observed.
            double[] vector = loadIntensity ? new double[RANK] : new double[1];
            for (int load = 0; load < RANK; load++)
            {
                if (!loadIntensity)
                    if (load >= 1)
                        break;

                int noTimes = 0;
                double somma = 0;
                for (int index = 0; index < RANK * RANK; index++)
                {
                    int sl = index / RANK;
                    int sc = index - (sl) * RANK;

                    if (maskClustering[u, load, sl, sc])
                    {
                        somma += statisticsReal[u, load, sl, sc];
                        noTimes++;
                    }
                }
                vector[load] = noTimes != 0 ? somma / noTimes : 0.5;
            }

            return vector;
        }

        private void calculateClusters()
        {
            // Service clusters are capped at RANK while user clusters are not, e.g. 10 requested
            // gives 7 service clusters and 10 user clusters.
            int clustersServices = numberOfClusters > RANK ? RANK : numberOfClusters;
            clusteredData = new double[numberOfClusters, RANK, clustersServices];

            calculateServicesVectors();
            calculateUsersVectors();

            // perc 0 sends every item through k-means.
            serviceClusters = new Clustering(serviceVectors, 0, loadIntensity, clustersServices);
            userClusters = new Clustering(userVectors, 0, loadIntensity, numberOfClusters);

            // Only clusters with at least one member are keys, so cells for other cluster ids stay
            // 0.
            foreach (int cu in userClusters.clusters.Keys)
            {
                ArrayList users = userClusters.getItemsInCluster(cu);
                foreach (int cs in serviceClusters.clusters.Keys)
                {
                    ArrayList services = serviceClusters.getItemsInCluster(cs);

                    for (int load = 0; load < RANK; load++)
                    {
                        if (!loadIntensity)
                        {
                            if (load >= 1)
                                break;
                        }

                        clusteredData[cu, load, cs] = getDataForCell(users, services, load);
                    }
                }
            }
        }

        /// <summary>
        /// Pools every observed value across all users and services of the pair into one mean, or
        /// 0.5 if none is observed.
        /// </summary>
        private double getDataForCell(ArrayList users, ArrayList services, int load)
        {
            int noTimes = 0;
            double somma = 0;
            foreach (int user in users)
            {
                foreach (int index in services)
                {
                    int sl = index / RANK;
                    int sc = index - (sl) * RANK;

                    if (maskClustering[user, load, sc, sl])
                    {
                        somma += statisticsReal[user, load, sc, sl];
                        noTimes++;
                    }
                }
            }
            return noTimes == 0 ? 0.5 : somma / noTimes;
        }
    }
}
