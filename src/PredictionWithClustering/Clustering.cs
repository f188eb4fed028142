/*
 * Groups numeric vectors into clusters with an incremental k-means procedure and exposes the
 * result as a table from cluster id to member item ids. The constructor wraps each vector in an
 * Item whose id is its list position, seeds one centre per chosen centroid position, then adds the
 * remaining items one at a time. After each addition, CalcClusters gives the new item its nearest
 * centre, then repeats mean recomputation and reassignment over every item placed so far until
 * nothing moves. The constructor then builds clusters from each item's final Cluster value, which
 * getClusterIdForItem and getItemsInCluster read.
 */
using System;
using System.Linq;
using System.Collections;

namespace PredictionWithClustering
{
    class Clustering
    {
        private bool loadIntensity;

        /// <summary>
        /// Items placed so far, in insertion order; CalcClusters always treats the last entry as
        /// the one just added.
        /// </summary>
        ArrayList items = new ArrayList();
        /// <summary>
        /// One Item per seed, added in sorted seed order so centres[i] starts with Cluster i;
        /// CalcClusters overwrites its Coords with the mean of its members.
        /// </summary>
        ArrayList centres = new ArrayList();
        /// <summary>
        /// Input positions picked as seeds; sorted ascending once determineCentroids finishes.
        /// </summary>
        ArrayList centroidIndexes = new ArrayList();

        private int numberOfClusters;

        /// <summary>
        /// Maps a cluster id to an ArrayList of item ids; a key exists only if at least one item
        /// ended with that Cluster value.
        /// </summary>
        public Hashtable clusters = new Hashtable();

        public Clustering(ArrayList vectors, int perc, bool loadIntensity, int numberOfClusters)
        {
            this.loadIntensity = loadIntensity;
            this.numberOfClusters = numberOfClusters;
            bool analyzeNonCenters = false;

            ArrayList indexes = new ArrayList();
            if (perc != 0)
            {
                analyzeNonCenters = true;
                // perc is a percentage of the non-seed positions, e.g. 49 vectors, 7 clusters,
                // perc 10 gives 10*42/100 = 4 positions to sample.
                int counter = perc * (vectors.Count - numberOfClusters) / 100;
                Random random = new Random();
                while (counter > 0)
                {
                    // The upper bound of Next is exclusive, so picks fall in
                    // numberOfClusters..Count-1; duplicates are retried until counter distinct
                    // values are collected.
                    int value = random.Next(numberOfClusters, vectors.Count);
                    if (!indexes.Contains(value))
                    {
                        indexes.Add(value);
                        counter--;
                    }
                }
            }

            ArrayList itemsAvailable = getItems(vectors);

            // Seed positions always include 0 and 6, so the input must hold at least 7 vectors.
            determineCentroids();

            int indexC = 0;
            foreach (int index in centroidIndexes)
            {
                // items
                Item _i = new Item((Item)itemsAvailable[index]);
                // A seed's cluster id is its rank among the sorted seed positions, matching the
                // centre added at the same index.
                _i.Cluster = indexC;

                // centers
                centres.Add(new Item(_i));
                items.Add(_i);

                indexC++;
            }
            // Seed items are skipped here because ItemId equals list position, which is what
            // centroidIndexes stores.
            foreach (Item _item in itemsAvailable)
                if (!centroidIndexes.Contains(_item.ItemId))
                {
                    if (analyzeNonCenters && indexes.Contains(_item.ItemId))
                    {
                        // Sampled items skip k-means and take ItemId modulo numberOfClusters, e.g.
                        // id 17 with 5 clusters gives 17 - 3*5 = 2; they still count in later mean
                        // recomputations.
                        int id1 = _item.ItemId / numberOfClusters;
                        _item.Cluster = _item.ItemId - id1 * numberOfClusters;
                        items.Add(_item);
                    }
                    else
                    {
                        items.Add(_item);
                        // Re-clusters after every single insertion, so work grows with each added
                        // item.
                        CalcClusters();
                    }
                }

            for (int i = 0; i < items.Count; i++)
            {
                Item item = (Item)items[i];
                int key = item.Cluster;

                if (!clusters.Contains(key))
                {
                    ArrayList aux = new ArrayList();
                    aux.Add(item.ItemId);
                    clusters.Add(key, aux);
                }
                else
                    ((ArrayList)clusters[key]).Add(item.ItemId);
            }
        }

        /// <summary>
        /// Linear scan over every cluster list; returns -1 when the id appears in none.
        /// </summary>
        public int getClusterIdForItem(int itemId)
        {
            foreach (DictionaryEntry item in clusters)
            {
                if (((ArrayList)item.Value).Contains(itemId))
                {
                    return (int)item.Key;
                }
            }
            return -1;
        }

        public ArrayList getItemsInCluster(int clusterId)
        {
            // Returns null for a cluster id that has no key.
            return (ArrayList)clusters[clusterId];
        }

        private void determineCentroids()
        {
            centroidIndexes.Add(0);
            centroidIndexes.Add(6);

            int remaining = numberOfClusters - 2;
            Random random = new Random();

            while (remaining > 0)
            {
                // Draws from 1..5 when numberOfClusters is at most 7, else from
                // 1..numberOfClusters-1; e.g. with 8 clusters the free values 1..5 and 7 exactly
                // fill the 6 remaining slots.
                int value = random.Next(1, numberOfClusters > 7 ? numberOfClusters : 6);
                if (!centroidIndexes.Contains(value))
                {
                    centroidIndexes.Add(value);
                    remaining--;
                }
            }
            // Sorting makes seed cluster ids follow input order.
            centroidIndexes.Sort();
        }

        private ArrayList getItems(ArrayList s)
        {
            ArrayList result = new ArrayList();
            for (int i = 0; i < s.Count; i++)
            {
                Item item = new Item();
                item.Coords = (double[])s[i];
                // ItemId is the list position, which the constructor compares against seed and
                // sampled positions.
                item.ItemId = i;
                result.Add(item);
                item.LoadIntensity = loadIntensity;
            }
            return result;
        }

        /// <summary>
        /// Places the newest item at its nearest centre, then alternates mean recomputation and
        /// reassignment over all items until a full pass changes no cluster.
        /// </summary>
        private void CalcClusters()
        {
            bool moving = true;
            Item ii;

            double min = 10000000, temp = 0;
            int index = 0;

            // Ties go to the earlier centre because the comparison is strict.
            ii = (Item)items[items.Count - 1];

            foreach (Item i in centres)
            {
                temp = Distance(ii, i);
                if (temp < min)
                {
                    min = temp;
                    index = i.Cluster;
                }
            }
            ii.Cluster = index;
            items[items.Count - 1] = ii;

            // Per-cluster running sums indexed by cluster id; an entry stays null while that
            // cluster has no member.
            ArrayList cents = new ArrayList();

            for (int i = 0; i < numberOfClusters; i++)
                cents.Add(null);

            while (moving)
            {
                cents.Clear();
                for (int j = 0; j < numberOfClusters; j++)
                    cents.Add(null);

                for (int i = 0; i < items.Count; i++)
                {
                    ii = (Item)items[i];
                    if (cents[ii.Cluster] == null)
                    {
                        Item sum = new Item();
                        // Sum length is 7 or 1 and must be at least the length of every item's
                        // Coords.
                        sum.Coords = loadIntensity ? new double[7] : new double[1];
                        sum.Count = 0;
                        cents[ii.Cluster] = sum;
                    }
                    for (int j = 0; j < ii.Coords.Length; j++)
                        ((Item)(cents[ii.Cluster])).Coords[j] += ii.Coords[j];
                    ((Item)(cents[ii.Cluster])).Count++;
                }

                for (int i = 0; i < centres.Count; i++)
                {
                    // A cluster with no members keeps its previous centre coordinates.
                    if (cents[i] != null && ((Item)(cents[i])).Count > 0)
                        for (int j = 0; j < (((Item)(cents[i])).Coords.Length); j++)
                            ((Item)centres[i]).Coords[j] = ((Item)(cents[i])).Coords[j] / ((Item)(cents[i])).Count;
                }

                moving = false;

                for (int i = 0; i < items.Count; i++)
                {
                    min = 10000000;
                    index = ((Item)items[i]).Cluster;
                    // An item moves only to a centre strictly closer than its current one, picking
                    // the closest such centre.
                    double minPoint1 = Distance(((Item)items[i]), ((Item)centres[index]));
                    for (int j = 0; j < centres.Count; j++)
                    {
                        temp = Distance(((Item)items[i]), ((Item)centres[j]));
                        if (temp < minPoint1 && temp < min)
                        {
                            min = temp;
                            index = j;
                        }
                    }
                    ii = (Item)items[i];
                    if (ii.Cluster != index)
                    {
                        ii.Cluster = index;
                        moving = true;
                        items[i] = ii;
                    }
                }
            }
        }

        /// <summary>
        /// Euclidean distance over the length of i1; i2 must be at least as long.
        /// </summary>
        private double Distance(Item i1, Item i2)
        {
            double sum = 0;
            for (int i = 0; i < i1.Coords.Length; i++)
                sum += (Math.Pow(i1.Coords[i] - i2.Coords[i], 2));

            return (Math.Sqrt(sum));
        }
    }
}
