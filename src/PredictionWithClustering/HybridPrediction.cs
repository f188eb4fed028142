/*
 * Predicts a value for a user, load level and service by blending the user-based and service-based
 * collaborative-filtering estimates, weighted by lambda and 1 - lambda.
 */
namespace PredictionWithClustering
{
    class HybridPrediction : CFPrediction
    {
        public HybridPrediction(double[,,] source, bool[,,] mask, double[,,,] real, bool cfLoadIntensity)
            : base(source, mask, real, cfLoadIntensity) { }

        public override double predictionInPoint(int u, int l, int sc, int sl)
        {
            int service = sc * RANK + sl;
            // Without cfLoadIntensity every load level reads layer 0, so all levels get the same
            // prediction.
            int load = cfLoadIntensity ? l : 0;
            return lambda * calculateUsersImpact(u, service, load, statisticsOtherModel, maskTheirModel)
                + (1 - lambda) * calculateServicesImpact(u, service, load, statisticsOtherModel, maskTheirModel);
        }
    }
}
