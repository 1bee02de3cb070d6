// Stand-in for ArcObjects (the ArcMap host's object model): ESRI.ArcGIS.Geometry.
// Points, polygons, lines and spatial references held as plain coordinates; no projection engine.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geometry
{
	/// <summary>
	/// Imitates the ArcObjects geometry types as lists of points: points, envelopes, lines,
	/// polylines and single-ring polygons share GeometryBase's point list, spatial references carry
	/// only a factory code and a unit code, and GeometryEnvironmentClass appends segments or points
	/// straight into those lists.
	/// </summary>
	public enum esriGeometryType { esriGeometryNull = 0, esriGeometryPoint = 1, esriGeometryMultipoint = 2, esriGeometryPolyline = 3, esriGeometryPolygon = 4, esriGeometryEnvelope = 5, esriGeometryLine = 13 }
	public enum esriGeometryDimension { esriGeometry2Dimension = 4 }
	public enum esriNonSimpleReasonEnum { esriNonSimpleOK = 0, esriNonSimpleSelfIntersections = 4 }

	public interface ISpatialReferenceInfo { string Name { get; } int FactoryCode { get; } }
	public interface ISpatialReference : ISpatialReferenceInfo { }
	public interface ISpatialReference2 : ISpatialReference { bool IsXYPrecisionEqual(ISpatialReference other); }
	public interface IUnit { int FactoryCode { get; } }
	public interface IGeographicCoordinateSystem : ISpatialReference { IUnit CoordinateUnit { get; } }
	public interface IProjectedCoordinateSystem : ISpatialReference { IUnit CoordinateUnit { get; } }
	public interface IUnknownCoordinateSystem : ISpatialReference { }
	public interface ISpatialReferenceFactory
	{
		IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType);
		IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType);
	}

	/// <summary>A spatial reference known only by its code; geographic ones use degrees (9102),
	/// projected ones meters (9001).</summary>
	public class SpatialReference : IGeographicCoordinateSystem, IProjectedCoordinateSystem, IUnknownCoordinateSystem, ISpatialReference2, IUnit, IClone
	{
		private readonly int unitCode;
		public SpatialReference(int code, int unitCode) { FactoryCode = code; this.unitCode = unitCode; }
		public string Name { get { return FactoryCode == 0 ? "Unknown" : FactoryCode.ToString(); } }
		public int FactoryCode { get; private set; }
		public IUnit CoordinateUnit { get { return new SpatialReference(unitCode, unitCode); } }
		int IUnit.FactoryCode { get { return FactoryCode; } }
		/// <summary>
		/// Only the factory codes are compared here; in ArcObjects this method compares the XY
		/// precision settings (resolution and domain) of the two references.
		/// </summary>
		public bool IsXYPrecisionEqual(ISpatialReference other) { return Equals(other); }
		public override bool Equals(object obj) { SpatialReference o = obj as SpatialReference; return o != null && o.FactoryCode == FactoryCode; }
		public override int GetHashCode() { return FactoryCode; }
		public IClone Clone() { return new SpatialReference(FactoryCode, unitCode); }
	}

	public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory
	{
		public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType) { return new SpatialReference(gcsType, 9102); }
		public IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType) { return new SpatialReference(pcsType, 9001); }
	}

	public class UnknownCoordinateSystemClass : SpatialReference
	{
		public UnknownCoordinateSystemClass() : base(0, 0) { }
	}

	public interface IGeometry
	{
		esriGeometryType GeometryType { get; }
		IEnvelope Envelope { get; }
		bool IsEmpty { get; }
		ISpatialReference SpatialReference { get; set; }
		void Project(ISpatialReference newReferenceSystem);
		void SnapToSpatialReference();
	}
	public interface IPoint : IGeometry { double X { get; set; } double Y { get; set; } void PutCoords(double x, double y); }
	public interface IEnvelope : IGeometry { double XMin { get; } double XMax { get; } double YMin { get; } double YMax { get; } }
	public interface IPointCollection { int PointCount { get; } IPoint get_Point(int i); }
	public interface IPointCollection4 : IPointCollection { }
	public interface ISegment : IGeometry { }
	public interface ILine : ISegment { void PutCoords(IPoint from, IPoint to); }
	public interface ISegmentCollection { int SegmentCount { get; } ISegment get_Segment(int i); }
	public interface IPolyline : IGeometry { }
	public interface IPolygon : IGeometry { int ExteriorRingCount { get; } void SimplifyPreserveFromTo(); void ReverseOrientation(); }
	public interface IArea { double Area { get; } }
	public interface ITopologicalOperator { IGeometry Intersect(IGeometry other, esriGeometryDimension resultDimension); }
	public interface ITopologicalOperator2 : ITopologicalOperator { }
	public interface ITopologicalOperator3 : ITopologicalOperator2 { bool get_IsSimpleEx(out esriNonSimpleReasonEnum reason); }
	public interface IGeometryBridge
	{
		void AddSegments(ISegmentCollection segments, ref ISegment[] newSegments);
		void AddPoints(IPointCollection4 points, ref IPoint[] newPoints);
	}

	/// <summary>Shared part of the stand-in geometries: a list of points.</summary>
	public abstract class GeometryBase : IGeometry, IPointCollection4, IClone
	{
		internal List<IPoint> points = new List<IPoint>();
		public abstract esriGeometryType GeometryType { get; }
		public ISpatialReference SpatialReference { get; set; }
		public virtual bool IsEmpty { get { return points.Count == 0; } }
		public int PointCount { get { return points.Count; } }
		public IPoint get_Point(int i) { return points[i]; }
		public IEnvelope Envelope
		{
			get
			{
				if (points.Count == 0) return new EnvelopeClass(0, 0, 0, 0);
				return new EnvelopeClass(points.Min(p => p.X), points.Max(p => p.X), points.Min(p => p.Y), points.Max(p => p.Y));
			}
		}
		// No projection engine: the geometry only takes on the new spatial reference.
		public void Project(ISpatialReference newReferenceSystem) { SpatialReference = newReferenceSystem; }
		/// <summary>
		/// Does nothing here; in ArcObjects it rounds the coordinates to the spatial reference's
		/// resolution grid.
		/// </summary>
		public void SnapToSpatialReference() { }
		public IClone Clone()
		{
			GeometryBase copy = (GeometryBase)MemberwiseClone();
			copy.points = points.Select(p => (IPoint)new PointClass { X = p.X, Y = p.Y }).ToList();
			return copy;
		}
	}

	public class PointClass : GeometryBase, IPoint, IClone
	{
		public PointClass() { points.Add(this); }
		public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPoint; } }
		public override bool IsEmpty { get { return false; } }
		public double X { get; set; }
		public double Y { get; set; }
		public void PutCoords(double x, double y) { X = x; Y = y; }
		public new IClone Clone() { return new PointClass { X = X, Y = Y, SpatialReference = SpatialReference }; }
	}

	internal class EnvelopeClass : GeometryBase, IEnvelope
	{
		public EnvelopeClass(double xmin, double xmax, double ymin, double ymax) { XMin = xmin; XMax = xmax; YMin = ymin; YMax = ymax; }
		public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryEnvelope; } }
		public double XMin { get; private set; }
		public double XMax { get; private set; }
		public double YMin { get; private set; }
		public double YMax { get; private set; }
	}

	public class Multipoint : GeometryBase
	{
		public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryMultipoint; } }
	}

	public class LineClass : GeometryBase, ILine
	{
		public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryLine; } }
		public void PutCoords(IPoint from, IPoint to) { points = new List<IPoint> { from, to }; }
	}

	public class Polyline : GeometryBase, IPolyline, ISegmentCollection
	{
		internal List<ISegment> segments = new List<ISegment>();
		public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPolyline; } }
		public int SegmentCount { get { return segments.Count; } }
		public ISegment get_Segment(int i) { return segments[i]; }
	}

	/// <summary>A single-ring polygon: its points in order, the ring closed by the last point.</summary>
	public class PolygonClass : GeometryBase, IPolygon, IArea, ITopologicalOperator3
	{
		public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPolygon; } }
		public int ExteriorRingCount { get { return points.Count >= 3 ? 1 : 0; } }
		/// <summary>
		/// Does nothing here; in ArcObjects it simplifies the polygon, fixing problems such as
		/// self-intersections and ring orientation.
		/// </summary>
		public void SimplifyPreserveFromTo() { }
		public void ReverseOrientation() { points.Reverse(); }
		/// <summary>
		/// Always reports a simple geometry here; in ArcObjects the geometry is checked, and when
		/// it is not simple the reason is returned.
		/// </summary>
		public bool get_IsSimpleEx(out esriNonSimpleReasonEnum reason) { reason = esriNonSimpleReasonEnum.esriNonSimpleOK; return true; }
		public double Area
		{
			get
			{
				double a = 0;
				for (int i = 0; i < points.Count; i++)
				{
					IPoint p = points[i], q = points[(i + 1) % points.Count];
					a += p.X * q.Y - q.X * p.Y;
				}
				return Math.Abs(a) / 2;
			}
		}
		public IGeometry Intersect(IGeometry other, esriGeometryDimension resultDimension) { throw new NotImplementedException("Polygon overlay is not part of the stand-in."); }
	}

	public class GeometryEnvironmentClass : IGeometryBridge
	{
		public void AddSegments(ISegmentCollection segments, ref ISegment[] newSegments)
		{
			Polyline line = (Polyline)segments;
			foreach (ISegment s in newSegments) { line.segments.Add(s); line.points.AddRange(((GeometryBase)s).points); }
		}
		public void AddPoints(IPointCollection4 points, ref IPoint[] newPoints) { ((GeometryBase)points).points.AddRange(newPoints); }
	}
}
