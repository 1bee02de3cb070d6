// Stand-in for ArcObjects (the ArcMap host's object model): ESRI.ArcGIS.esriSystem.
// UID, arrays, sets, property sets, units and the classifiers that compute class breaks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.esriSystem
{
	/// <summary>
	/// Imitates the esriSystem types with plain .NET collections: UID, array, set and property-set
	/// classes, a unit converter for linear units, and classifiers that sort a histogram of values
	/// and frequencies and compute ascending class breaks from the minimum by equal interval,
	/// defined interval, quantile, standard deviation or Jenks natural breaks.
	/// </summary>
	public interface UID { object Value { get; set; } int SubType { get; set; } }

	public class UIDClass : UID
	{
		public object Value { get; set; }
		public int SubType { get; set; }
		public override string ToString() { return Convert.ToString(Value); }
	}

	public interface IClone { IClone Clone(); }

	public interface IName { object Open(); }

	public interface IEnumBSTR { string Next(); void Reset(); }

	public interface IArray { int Count { get; } void Add(object unk); object get_Element(int index); }

	public class ArrayClass : IArray
	{
		private readonly List<object> items = new List<object>();
		public int Count { get { return items.Count; } }
		public void Add(object unk) { items.Add(unk); }
		public object get_Element(int index) { return items[index]; }
	}

	public interface ISet { int Count { get; } void Add(object unk); object Next(); void Reset(); }

	public class SetClass : ISet
	{
		private readonly List<object> items = new List<object>();
		private int pos;
		public int Count { get { return items.Count; } }
		public void Add(object unk) { if (!items.Contains(unk)) items.Add(unk); }
		public object Next() { return pos < items.Count ? items[pos++] : null; }
		public void Reset() { pos = 0; }
	}

	public interface IPropertySet { int Count { get; } void SetProperty(string name, object value); object GetProperty(string name); }

	public class PropertySetClass : IPropertySet
	{
		private readonly Dictionary<string, object> props = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		public int Count { get { return props.Count; } }
		public void SetProperty(string name, object value) { props[name] = value; }
		public object GetProperty(string name) { object v; return props.TryGetValue(name, out v) ? v : null; }
	}

	public enum esriUnits { esriUnknownUnits, esriFeet, esriYards, esriMiles, esriNauticalMiles, esriMeters, esriKilometers, esriDecimalDegrees }

	public interface IUnitConverter { double ConvertUnits(double value, esriUnits inUnits, esriUnits outUnits); }

	public class UnitConverterClass : IUnitConverter
	{
		private static double Meters(esriUnits u)
		{
			switch (u)
			{
				case esriUnits.esriFeet: return 0.3048;
				case esriUnits.esriYards: return 0.9144;
				case esriUnits.esriMiles: return 1609.344;
				case esriUnits.esriNauticalMiles: return 1852;
				case esriUnits.esriKilometers: return 1000;
				case esriUnits.esriMeters: return 1;
				default: throw new NotImplementedException("Unit " + u + " has no linear size.");
			}
		}
		public double ConvertUnits(double value, esriUnits inUnits, esriUnits outUnits)
		{
			return inUnits == outUnits ? value : value * Meters(inUnits) / Meters(outUnits);
		}
	}

	public interface IStatisticsResults { int Count { get; } double Minimum { get; } double Maximum { get; } double Mean { get; } double StandardDeviation { get; } }

	/// <summary>Classifies a histogram (distinct values with their frequencies) into class breaks;
	/// ClassBreaks holds the minimum followed by the upper bound of each class.</summary>
	public interface IClassifyGEN
	{
		void Classify(object doubleArrayValues, object longArrayFrequencies, ref int numClasses);
		object ClassBreaks { get; }
		UID ClassID { get; }
		string MethodName { get; }
	}

	public abstract class ClassifyBase : IClassifyGEN
	{
		private double[] breaks;
		private readonly string progId, method;
		protected ClassifyBase(string progId, string method) { this.progId = progId; this.method = method; }
		public object ClassBreaks { get { return breaks; } }
		public UID ClassID { get { UID u = new UIDClass(); u.Value = progId; return u; } }
		public string MethodName { get { return method; } }

		public void Classify(object doubleArrayValues, object longArrayFrequencies, ref int numClasses)
		{
			double[] values = ((IEnumerable)doubleArrayValues).Cast<object>().Select(v => Convert.ToDouble(v)).ToArray();
			int[] freqs = ((IEnumerable)longArrayFrequencies).Cast<object>().Select(v => Convert.ToInt32(v)).ToArray();
			Array.Sort(values, freqs);
			if (values.Length == 0 || numClasses < 1) throw new ArgumentException("Nothing to classify.");
			if (numClasses > values.Length) numClasses = values.Length;
			List<double> upper = Breaks(values, freqs, numClasses).Distinct().OrderBy(b => b).ToList();
			upper.Insert(0, values[0]);
			breaks = upper.ToArray();
			numClasses = breaks.Length - 1;
		}

		/// <summary>The upper bound of each class, ascending, the last being the maximum.</summary>
		protected abstract IEnumerable<double> Breaks(double[] values, int[] freqs, int classes);

		protected static double[] Expand(double[] values, int[] freqs)
		{
			List<double> all = new List<double>();
			for (int i = 0; i < values.Length; i++) for (int n = 0; n < freqs[i]; n++) all.Add(values[i]);
			return all.ToArray();
		}
	}

	public class EqualIntervalClass : ClassifyBase
	{
		public EqualIntervalClass() : base("esriSystem.EqualInterval", "Equal Interval") { }
		protected override IEnumerable<double> Breaks(double[] v, int[] f, int n)
		{
			double min = v[0], max = v[v.Length - 1];
			for (int i = 1; i < n; i++) yield return min + (max - min) * i / n;
			yield return max;
		}
	}

	public class DefinedIntervalClass : ClassifyBase
	{
		public DefinedIntervalClass() : base("esriSystem.DefinedInterval", "Defined Interval") { }
		protected override IEnumerable<double> Breaks(double[] v, int[] f, int n)
		{
			// The interval is the round number (1, 2 or 5 times a power of ten) that gives at most
			// n classes; breaks fall on its multiples.
			double min = v[0], max = v[v.Length - 1], raw = (max - min) / n;
			double size = raw;
			if (raw > 0)
			{
				double p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
				size = new[] { 1.0, 2.0, 5.0, 10.0 }.Select(m => m * p).First(s => s >= raw);
			}
			for (double b = (Math.Floor(min / size) + 1) * size; size > 0 && b < max; b += size) yield return b;
			yield return max;
		}
	}

	public class QuantileClass : ClassifyBase
	{
		public QuantileClass() : base("esriSystem.Quantile", "Quantile") { }
		protected override IEnumerable<double> Breaks(double[] v, int[] f, int n)
		{
			double[] all = Expand(v, f);
			for (int i = 1; i < n; i++) yield return all[(int)Math.Ceiling((double)all.Length * i / n) - 1];
			yield return all[all.Length - 1];
		}
	}

	public class StandardDeviationClass : ClassifyBase
	{
		public StandardDeviationClass() : base("esriSystem.StandardDeviation", "Standard Deviation") { }
		protected override IEnumerable<double> Breaks(double[] v, int[] f, int n)
		{
			// Breaks one standard deviation apart, centred on the mean, kept inside the data.
			double[] all = Expand(v, f);
			double mean = all.Average(), sd = Math.Sqrt(all.Sum(x => (x - mean) * (x - mean)) / all.Length);
			double min = v[0], max = v[v.Length - 1];
			for (int i = 1; sd > 0 && i < n; i++)
			{
				double b = mean + (i - n / 2.0) * sd;
				if (b > min && b < max) yield return b;
			}
			yield return max;
		}
	}

	public class NaturalBreaksClass : ClassifyBase
	{
		public NaturalBreaksClass() : base("esriSystem.NaturalBreaks", "Natural Breaks (Jenks)") { }
		protected override IEnumerable<double> Breaks(double[] v, int[] f, int n)
		{
			// Jenks optimisation over the distinct values weighted by their frequencies: the
			// classes minimise the summed squared deviation from their means.
			int m = v.Length;
			double[,] cost = new double[m + 1, m + 1];
			for (int i = 1; i <= m; i++)
			{
				double w = 0, s = 0, s2 = 0;
				for (int j = i; j <= m; j++)
				{
					w += f[j - 1]; s += f[j - 1] * v[j - 1]; s2 += f[j - 1] * v[j - 1] * v[j - 1];
					cost[i, j] = s2 - s * s / w;
				}
			}
			double[,] best = new double[n + 1, m + 1];
			int[,] from = new int[n + 1, m + 1];
			for (int j = 1; j <= m; j++) best[1, j] = cost[1, j];
			for (int k = 2; k <= n; k++)
				for (int j = k; j <= m; j++)
				{
					best[k, j] = double.MaxValue;
					for (int i = k; i <= j; i++)
					{
						double c = best[k - 1, i - 1] + cost[i, j];
						if (c < best[k, j]) { best[k, j] = c; from[k, j] = i; }
					}
				}
			double[] upper = new double[n];
			for (int k = n, j = m; k >= 1; k--) { upper[k - 1] = v[j - 1]; j = k > 1 ? from[k, j] - 1 : 0; }
			return upper;
		}
	}
}
