/*
 * Holds a point's coordinates along with a cluster number, id, count and distance. The copy
 * constructor gives the copy its own coordinate array, so changes to the copy's coordinates don't
 * reach the source.
 */
namespace PredictionWithClustering
{
    class Item
    {
        private double[] coords;
        private int cluster;
        private int count;
        private int itemId;
        private double distance;
        private bool loadIntensity;

        public Item() { }

        /// <summary>
        /// Copies loadIntensity, Cluster, ItemId and the coordinates, while Count and Distance stay
        /// 0. With loadIntensity the first 7 coordinates are copied, otherwise only the first, so
        /// the source's Coords needs at least that many entries.
        /// </summary>
        public Item(Item i)
        {
            loadIntensity = i.loadIntensity;
            Cluster = i.Cluster;
            ItemId = i.ItemId;
            Coords = loadIntensity ? new double[7] : new double[] { i.Coords[0] };
            if (loadIntensity)
            {
                for (int j = 0; j < 7; j++)
                    Coords[j] = i.Coords[j];
            }
        }

        public bool LoadIntensity
        {
            get { return loadIntensity; }
            set { loadIntensity = value; }
        }

        public int Cluster
        {
            get { return cluster; }
            set { cluster = value; }
        }
        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public double[] Coords
        {
            get { return coords; }
            set { coords = value; }
        }
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }
    } 
}
