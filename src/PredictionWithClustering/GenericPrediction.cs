/*
 * Defines the shared prediction interface and index helpers, plus a collaborative-filtering
 * predictor over a three-dimensional user, load and service table. GenericPrediction fixes table
 * sizes, returns neutral defaults from its virtual methods, and provides a descending sort that
 * tracks original positions and a decoder from flat test-set numbers to four indexes. CFPrediction
 * fills a missing cell from similar services or from similar users: both rank neighbours by
 * Pearson correlation, keep the top positively correlated ones that have a value, and add their
 * weighted mean deviation to the target's own average. Its error metrics compare predictionInPoint
 * against a four-dimensional reference table.
 */
using System;
using System.Collections;

namespace PredictionWithClustering
{
    class GenericPrediction
    {
        /// <summary>
        /// RANK is the count of load levels and the size of each service coordinate, giving
        /// RANK*RANK services; U_RANK is the count of users.
        /// </summary>
        protected static int RANK = 7;
        protected static int U_RANK = 50;  

        public GenericPrediction() { }

        public virtual double calculateRMSE(ArrayList testingSet)
        {
            return 0;
        }

        public virtual double calculateMAE(ArrayList testingSet)
        {
            return 0;
        }

        public virtual double predictionInPoint(int u, int l, int sc, int sl)
        {
            return 0;
        }

        public virtual double calculateMAEMissing(ArrayList testingSet, ArrayList missing, int missingCode)
        {
            return 0;
        }

        public virtual double calculateRMSEMissing(ArrayList testingSet, ArrayList missing, int missingCode)
        {
            return 0;
        }

        public virtual double calculateMAENoise(ArrayList testingSet, ArrayList noised, int noiseCode)
        {
            return 0;
        }

        public virtual double calculateRMSENoise(ArrayList testingSet, ArrayList noised, int noiseCode)
        {
            return 0;
        }

        public virtual double[,,] calculatePredictions()
        {
            return new double[U_RANK, RANK, RANK * RANK];
        }

        public virtual int getClusterForService(int serviceId)
        {
            return -1;
        }

        /// <summary>
        /// Exchange sort in descending order that swaps similarity in place and moves the index
        /// array in step, so afterwards similarity[i] belongs to original position indexs[i]; e.g.
        /// [0.2, 0.9, 0.5] becomes [0.9, 0.5, 0.2] with indexs [1, 2, 0]. dim must be at least
        /// similarity.Length.
        /// </summary>
        protected int[] sortSimilarity(double[] similarity, int dim)
        {
            int[] indexs = new int[dim];

            for (int i = 0; i < dim; i++)
                indexs[i] = i;

            for (int i = 0; i < similarity.Length; i++)
            {
                for (int j = i + 1; j < similarity.Length; j++)
                {
                    if (similarity[j] > similarity[i])
                    {
                        int aux = indexs[i];
                        indexs[i] = indexs[j];
                        indexs[j] = aux;

                        double aux1 = similarity[i];
                        similarity[i] = similarity[j];
                        similarity[j] = aux1;
                    }
                }
            }
            return indexs;
        }

        /// <summary>
        /// Decodes number = a*RANK^3 + b*RANK^2 + c*RANK + d into [a, b, c, d]; with RANK 7, 400 =
        /// 343 + 49 + 7 + 1 gives [1, 1, 1, 1].
        /// </summary>
        protected int[] convertToIndexes(int number)
        {
            int[] result = new int[4];

            result[0] = number / (RANK * RANK * RANK);
            int rest = number - result[0] * RANK * RANK * RANK;

            result[1] = rest / (RANK * RANK);
            rest -= result[1] * RANK * RANK;

            result[2] = rest / RANK;
            result[3] = rest - result[2] * RANK;

            return result;
        }
    }


    class CFPrediction : GenericPrediction
    {
        /// <summary>
        /// Reference table the error metrics compare predictions against.
        /// </summary>
        protected double[,,,] statisticsMyModel = new double[U_RANK, RANK, RANK, RANK];
        /// <summary>
        /// Indexed [user, load, service] with services flattened to RANK*RANK; maskTheirModel marks
        /// the entries that hold a value.
        /// </summary>
        protected double[,,] statisticsOtherModel = new double[U_RANK, RANK, RANK * RANK];
        protected bool[,,] maskTheirModel = new bool[U_RANK, RANK, RANK * RANK];

        protected double lambda = 0.5;
        /// <summary>
        /// Neighbour caps: at most topkU similar users and topkI similar services contribute to one
        /// estimate.
        /// </summary>
        protected int topkU = 6;
        protected int topkI = 10;

        protected bool cfLoadIntensity;

        public CFPrediction(double[,,] source, bool[,,] mask, double[,,,] real, bool cfLoadIntensity) 
        {
            statisticsOtherModel = source;
            maskTheirModel = mask;
            this.cfLoadIntensity = cfLoadIntensity;
            statisticsMyModel = real;
        }

        /// <summary>
        /// Service-based estimate: ranks every other service by correlation with the target, then
        /// averages the deviations of up to topkI positively correlated services this user has a
        /// value for.
        /// </summary>
        protected double calculateServicesImpact(int user, int currentService, int load, double[,,] source, bool[,,] mask)
        {
            // Cells that already hold a value are returned unchanged.
            if (mask[user, load, currentService])
                return source[user, load, currentService];

            double up = 0;
            double[] similarity = new double[RANK * RANK];
            double sum = 0;

            for (int i = 0; i < RANK * RANK; i++)
            {
                if (currentService != i)
                {
                    similarity[i] = calculateServicesSimilarity(currentService, i, load, source, mask);
                    // Non-positive correlations and the target itself are marked -1, the same
                    // value used for an undefined correlation, so all three are skipped below.
                    if (similarity[i] <= 0)
                        similarity[i] = -1;
                }
                else
                    similarity[i] = -1;
            }

            int[] indexs = sortSimilarity(similarity, RANK * RANK);

            int top = 0;
            double averageCS = averageServiceAvailability(currentService, load, source, mask);

            for (int i = 0; i < RANK * RANK; i++)
            {
                if (top == topkI)
                    break;
                // Neighbours are walked from most to least similar; a neighbour counts only if
                // this user has a value for it, and the walk stops after topkI are accepted.
                if (similarity[i] != -1 && mask[user, load, indexs[i]])
                {
                    top++;
                    sum += similarity[i];
                    double averageIC = averageServiceAvailability(indexs[i], load, source, mask);
                    up += similarity[i] * (source[user, load, indexs[i]] - averageIC);
                }
            }
            // With no usable neighbour the result is the service mean, which is itself 0 if no
            // user has a value.
            if (sum == 0)
                return averageCS;

            // E.g. mean 0.6, neighbours with weights 0.8 and 0.2 and deviations +0.1 and -0.1: up
            // = 0.06, sum = 1.0, result 0.66.
            return averageCS + (up / sum);
        }

        /// <summary>
        /// Pearson correlation over users who have values for both services; returns -1 when either
        /// deviation sum is zero, which includes having no shared user.
        /// </summary>
        protected double calculateServicesSimilarity(int currentService, int service, int load, double[,,] source, bool[,,] mask)
        {
            // Deviations are taken from each service's mean over all its users with a value, not
            // only the shared ones.
            double averageCS = averageServiceAvailability(currentService, load, source, mask);
            double averageIC = averageServiceAvailability(service, load, source, mask);

            double rezColl = -1;
            double up = 0;
            double down1 = 0;
            double down2 = 0;

            for (int i = 0; i < U_RANK; i++)
                if (mask[i, load, currentService] && mask[i, load, service])
                {
                    double first = source[i, load, currentService] - averageCS;
                    double second = source[i, load, service] - averageIC;

                    up += first * second;
                    down1 += first * first;
                    down2 += second * second;
                }

            if (down1 != 0 && down2 != 0)
                rezColl = up / (Math.Sqrt(down1) * Math.Sqrt(down2));

            return rezColl;
        }

        /// <summary>
        /// Mean over users with a value for the service at this load; 0 when none has one.
        /// </summary>
        protected double averageServiceAvailability(int service, int load, double[,,] source, bool[,,] mask)
        {
            int counter = 0;
            double sum = 0;

            for (int i = 0; i < U_RANK; i++)
                if (mask[i, load, service])
                {
                    sum += source[i, load, service];
                    counter++;
                }

            if (counter == 0)
                return 0;

            return sum / counter;
        }

        /// <summary>
        /// User-based mirror of calculateServicesImpact: averages deviations of up to topkU
        /// positively correlated users who have a value for this service.
        /// </summary>
        protected double calculateUsersImpact(int currentUser, int service, int load, double[,,] source, bool[,,] mask)
        {
            if (mask[currentUser, load, service])
                return source[currentUser, load, service];

            double up = 0;
            double[] similarity = new double[U_RANK];
            double sum = 0;


            for (int i = 0; i < U_RANK; i++)
            {
                if (currentUser != i)
                {
                    similarity[i] = calculateUserSimilarity(currentUser, i, load, source, mask);
                    if (similarity[i] <= 0)
                        similarity[i] = -1;
                }
                else
                    similarity[i] = -1;
            }

            int[] indexs = sortSimilarity(similarity, U_RANK);

            int top = 0;
            double averageCS = averageUserAvailability(currentUser, load, source, mask);

            for (int i = 0; i < U_RANK; i++)
            {
                if (top == topkU)
                    break;
                if (similarity[i] != -1 && mask[indexs[i], load, service])
                {
                    top++;
                    sum += similarity[i];
                    double averageIC = averageUserAvailability(indexs[i], load, source, mask);
                    up += similarity[i] * (source[indexs[i], load, service] - averageIC);
                }
            }
            if (sum == 0)
                return averageCS;

            return averageCS + (up / sum);
        }

        /// <summary>
        /// Pearson correlation over services both users have values for at this load; -1 when
        /// either deviation sum is zero.
        /// </summary>
        protected double calculateUserSimilarity(int currentUser, int user, int load, double[,,] source, bool[,,] mask)
        {
            double averageCU = averageUserAvailability(currentUser, load, source, mask);
            double averageIC = averageUserAvailability(user, load, source, mask);

            double rezColl = -1;
            double up = 0;
            double down1 = 0;
            double down2 = 0;

            for (int i = 0; i < RANK * RANK; i++)
                if (mask[currentUser, load, i] && mask[user, load, i])
                {
                    double first = source[currentUser, load, i] - averageCU;
                    double second = source[user, load, i] - averageIC;

                    up += first * second;
                    down1 += first * first;
                    down2 += second * second;
                }

            if (down1 != 0 && down2 != 0)
                rezColl = up / (Math.Sqrt(down1) * Math.Sqrt(down2));

            return rezColl;
        }

        /// <summary>
        /// Mean of the user's valued services at this load; 0 when there are none.
        /// </summary>
        protected double averageUserAvailability(int user, int load, double[,,] source, bool[,,] mask)
        {
            int counter = 0;
            double sum = 0;

            for (int i = 0; i < RANK * RANK; i++)
                if (mask[user, load, i])
                {
                    sum += source[user, load, i];
                    counter++;
                }
            if (counter == 0)
                return 0;

            return sum / counter;
        }

        /// <summary>
        /// Decodes each test number and compares the virtual predictionInPoint, as overridden in
        /// the running type, with statisticsMyModel; an empty set returns 0.
        /// </summary>
        public override double calculateMAE(ArrayList testingSet)
        {
            int index = 0;
            double rezult = 0;

            foreach (int number in testingSet)
            {
                int[] indexes = convertToIndexes(number);
                double prediction = predictionInPoint(indexes[0], indexes[1], indexes[2], indexes[3]);
                rezult += (Math.Abs(prediction - statisticsMyModel[indexes[0], indexes[1], indexes[2], indexes[3]]));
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
                rezult += (Math.Pow((prediction - statisticsMyModel[indexes[0], indexes[1], indexes[2], indexes[3]]), 2));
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
                        // Quotient and remainder of the flat index by RANK give the two service
                        // coordinates passed to predictionInPoint.
                        int sl = index / RANK;
                        int sc = index - (sl) * RANK;

                        result[u, l, index] = predictionInPoint(u, l, sl, sc);
                    }
                }
            }

            return result;
        }

    }
}
