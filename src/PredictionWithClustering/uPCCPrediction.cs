/*
 * User-based collaborative filtering: each point comes from calculateUsersImpact alone, with class
 * and slot folded into one service index and load layer 0 unless cfLoadIntensity.
 */
namespace PredictionWithClustering
{
    class uPCCPrediction : CFPrediction
    {
        public uPCCPrediction(double[,,] source, bool[,,] mask, double[,,,] real, bool cfLoadIntensity)
            : base(source, mask, real, cfLoadIntensity) { }

        public override double predictionInPoint(int u, int l, int sc, int sl)
        {
            return calculateUsersImpact(u, sc * RANK + sl, cfLoadIntensity ? l : 0, statisticsOtherModel, maskTheirModel);
        }
    }
}
