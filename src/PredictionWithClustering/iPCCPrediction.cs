/*
 * Service-based collaborative filtering: each point comes from calculateServicesImpact alone, with
 * class and slot folded into one service index and load layer 0 unless cfLoadIntensity.
 */
namespace PredictionWithClustering
{
    class iPCCPrediction : CFPrediction
    {
        public iPCCPrediction(double[,,] source, bool[,,] mask, double[,,,] real, bool cfLoadIntensity)
            : base(source, mask, real, cfLoadIntensity) { }

        public override double predictionInPoint(int u, int l, int sc, int sl)
        {
            return calculateServicesImpact(u, sc * RANK + sl, cfLoadIntensity ? l : 0, statisticsOtherModel, maskTheirModel);
        }
    }
}
