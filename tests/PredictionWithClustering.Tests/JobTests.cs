/*
 * Runs the program's command-line jobs end to end against a copy of the input data in a temporary
 * working directory and checks the files they write. The prepare job runs once per class fixture,
 * and the other jobs read the density masks it leaves behind. Because the jobs use relative paths,
 * each test sets the process working directory before it runs. A helper parses the written Wolfram
 * lines back into numbers.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// the jobs read and write under the working directory, which the tests change
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PredictionWithClustering.Tests
{
    // A temporary working directory that holds a copy of input/data.txt, removed when disposed.
    public class WorkingDirectory : IDisposable
    {
        /// <summary>
        /// The folder is created when the field initializes, before the constructor body runs, so
        /// the constructor can build input/ inside it.
        /// </summary>
        public String Path = Directory.CreateTempSubdirectory().FullName;

        public WorkingDirectory()
        {
            Directory.CreateDirectory(Path + "/input");
            // Requires input/data.txt to be deployed beside the test binaries.
            File.Copy(AppContext.BaseDirectory + "input/data.txt", Path + "/input/data.txt");
            // Set last, so every relative path the jobs use afterwards resolves inside this
            // folder.
            Environment.CurrentDirectory = Path;
        }

        public void Dispose()
        {
            // Moves back out of the folder before the recursive delete, which also removes
            // everything the jobs wrote there.
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            Directory.Delete(Path, true);
        }

        // the numbers of the Wolfram line "<series> = {v1, v2, ...};" among the lines
        public static double[] Values(String[] lines, String series)
        {
            // The " = " suffix keeps "error1" from matching "error10"; Single throws if the series
            // is missing or appears twice.
            String line = lines.Single(l => l.StartsWith(series + " = "));
            // Keeps the text after the opening brace and strips the trailing brace and semicolon,
            // so "rmse1 = {0.1, 0.2};" gives "0.1, 0.2".
            String list = line.Substring(line.IndexOf('{') + 1).TrimEnd('}', ';');
            return list.Split(", ").Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }
    }

    // A working directory whose density masks the prepare job has written once, for the jobs that read them.
    public class PreparedDirectory : WorkingDirectory
    {
        public int PrepareExitCode;

        public PreparedDirectory()
        {
            // The exit code is stored rather than asserted here, so a test can check it.
            PrepareExitCode = Program.Main(new String[] { "prepare" });
        }
    }

    public class JobTests : IClassFixture<PreparedDirectory>
    {
        private PreparedDirectory dir;

        public JobTests(PreparedDirectory dir)
        {
            this.dir = dir;
            // Needed on every test instance because a disposed WorkingDirectory, as in
            // WrongCommandRunsNothing, moves the process back to the base directory.
            Environment.CurrentDirectory = dir.Path;
        }

        [Fact]
        public void PrepareKeepsEachDensityOfIndexes()
        {
            Assert.Equal(0, dir.PrepareExitCode);
            for (int d = 5; d <= 50; d += 5)
            {
                // Distinct lines are counted, so repeated indexes fail; integer division rounds
                // down, e.g. d = 5 gives 85750 / 100 = 857 and, on the next line, 12250 / 100 =
                // 122.
                Assert.Equal(d * 50 * 343 / 100, File.ReadAllLines("densities/densityClus_" + d + ".txt").Distinct().Count());
                Assert.Equal(d * 50 * 49 / 100, File.ReadAllLines("densities/densityCf_" + d + ".txt").Distinct().Count());
            }
        }

        [Fact]
        public void EntireWritesTheRmseOfTheFourPredictors()
        {
            Assert.Equal(0, Program.Main(new String[] { "entire", "20" }));
            // Only the last line is read: four tab-separated values.
            String[] rmse = File.ReadAllLines("output/SpecificDensity.txt").Last().Split('\t');
            Assert.Equal(4, rmse.Length);
            Assert.All(rmse, v => Assert.InRange(double.Parse(v), 0.001, 0.15));
        }

        [Fact]
        public void DensityWritesErrorsAndTables()
        {
            Assert.Equal(0, Program.Main(new String[] { "density" }));
            String[] lines = File.ReadAllLines("output/DensityImpact.txt");
            foreach (String name in new String[] { "mae", "rmse" })
                for (int k = 1; k <= 4; k++)
                    Assert.All(WorkingDirectory.Values(lines, name + k), v => Assert.InRange(v, 0.001, 0.4));
            Assert.Equal(3, File.ReadAllLines("output/DensityImpactTime.txt").Count(l => l.StartsWith("time")));
            // The real table must be an exact copy of the input text.
            Assert.Equal(File.ReadAllText("input/data.txt"), File.ReadAllText("tables/real/real_den.txt"));
            // Index 3 is the fourth line of each table.
            String[] hybrid = File.ReadAllLines("tables/hybrid/hybrid_den5.txt")[3].Split('\t');
            String[] ipcc = File.ReadAllLines("tables/ipcc/ipcc_den5.txt")[3].Split('\t');
            String[] upcc = File.ReadAllLines("tables/upcc/upcc_den5.txt")[3].Split('\t');
            for (int s = 0; s < 49; s++)
                Assert.Equal(0.5 * double.Parse(upcc[s]) + 0.5 * double.Parse(ipcc[s]), double.Parse(hybrid[s]), 1e-9);
            Assert.True(File.Exists("tables/clus/clus_den50.txt"));
        }

        [Fact]
        public void AccuracyWritesTheErrorAndItsDistances()
        {
            // The job is run with the argument 1, which the first output line must echo as the
            // repeat count.
            Assert.Equal(0, Program.Main(new String[] { "accuracy", "1" }));
            String[] lines = File.ReadAllLines("output/ClusterringAccuracy.txt");
            Assert.Equal("Repeat = 1", lines[0]);
            double[][] errors = Enumerable.Range(1, 5).Select(k => WorkingDirectory.Values(lines, "error" + k)).ToArray();
            // every misplaced service is at one distance from its class
            for (int d = 0; d < 10; d++)
                Assert.Equal(errors[0][d], errors[1][d] + errors[2][d] + errors[3][d] + errors[4][d], 1e-9);
            Assert.InRange(errors[0][9], 0, 20);
        }

        [Fact]
        public void ClustersWritesOneValuePerNumberOfClusters()
        {
            // For these arguments each series must hold three values, with the start written as 2.
            Assert.Equal(0, Program.Main(new String[] { "clusters", "20", "2", "6", "2" }));
            String[] lines = File.ReadAllLines("output/NCImpact.txt");
            Assert.Contains("Start cluster = 2", lines);
            for (int k = 1; k <= 4; k++)
                Assert.All(new String[] { "mae", "rmse" }, name => Assert.Equal(3, WorkingDirectory.Values(lines, name + k).Length));
        }

        [Theory]
        [InlineData("unknown")]
        [InlineData("entire", "twenty")]
        public void WrongCommandRunsNothing(params String[] args)
        {
            // A fresh directory without the prepared output, so a missing output folder proves the
            // rejected command wrote nothing; "twenty" is a non-numeric argument.
            using (new WorkingDirectory())
            {
                Assert.Equal(1, Program.Main(args));
                Assert.False(Directory.Exists("output"));
            }
        }
    }
}
