/*
 * Defines the feature type tags and IMGFeature, the base contract that every geometric feature
 * interface here extends. It covers copying, moving, frame access through center, normal, X and Y
 * directions and matrices, discretization, distance and extent queries, and an outer or inner
 * state flag. Specific features such as plane, sphere and slots narrow some of these members with
 * their own typed versions.
 */
using valradex.Math;
using System;
using System.Collections.Generic;

namespace valradex.Data.Feature
{
    /// <summary>
    /// UNKNOWN is listed last and is the tag for a feature that fits no other kind.
    /// </summary>
    public enum MGFeatureType
    {
        CIRCLE,
        ROUNDSLOT,
        SQUARESLOT,
        PLANE,
        SPHERE,
        CYLINDER,
        CONE,
        STUD,
        LINE,
        EDGEPOINT,
        SURFACEPOINT,
        N_POLYGON,
        CONTOUR,
        UNKNOWN
    }
    /// <summary>
    /// Per-feature interfaces redeclare some of these members with new, so calls through the
    /// derived type can pick a narrower overload.
    /// </summary>
    public interface IMGFeature : IMGComp, IWrapper, IDisposable
    {
        void CopyFeature(IMGFeature ObjToCopy);
        void Translate(Math.MGVectorT<double> VectorToAdd);
        bool Transform(Math.Algebra.IMMatrix3x4 iMatToMult);
        MGFeatureType Type();
		Point.MGPointT<double> GetCenter();
        void SetCenter(Point.MGPointT<double> iCenter);
        void InitNull();
        uint DiscretizeNumber(double DiscValue);
        double DiscretizeDeviation(uint NbPoint);
        int GetBoundingBox(ref Point.MGPointT<double> TheLowerPoint, ref Point.MGPointT<double> TheUpperPoint);
        short GetHighestPoint(Math.MGVectorT<double> iDirection, ref Point.MGPointT<double> oHighestPnt);
        /// <summary>
        /// The frame setters return a short status instead of void.
        /// </summary>
        short SetNormalDir(Math.MGVectorT<double> iNormalDir);
        short SetNormals(Math.MGVectorT<double> iNormalDir, Math.MGVectorT<double> iXDir);
        /// <summary>
        /// The directions are nullable, so callers must handle a missing vector.
        /// </summary>
        MGVectorT<double>? GetNormalDir();
        MGVectorT<double>? GetXDir();
        MGVectorT<double>? GetYDir();
        bool IsInitialized();
        double GetMainDimension();
        double GetSecondDimension();
        bool IsPlanar();
        Point.MGPointT<double> GetClosestVertex(Point.MGPointT<double> iPoint);
        /// <summary>
        /// GetMatrix and GetNormedMatrix are separate members, so they can return different
        /// matrices.
        /// </summary>
        valradex.Math.Algebra.IMMatrix3x4 GetMatrix();
        valradex.Math.Algebra.IMMatrix3x4 GetNormedMatrix();
        double PointDistance(Point.MGPointT<double> iPoint, bool iCalcIn3D = true, Point.MGPointT<double>? ProjPoint = null, Math.MGVectorT<double>? localNormal = null);
        double GetSurface();
        double GetPerimeter();
        void Reverse();
        IList<Line.IMMultiline> GetBorders();
        /// <summary>
        /// SetOuterState sets the flag, GetOuterState reads it, and InvertOuterState flips it.
        /// </summary>
        void SetOuterState(bool _iState);
        bool GetOuterState();
        void InvertOuterState();

    };
}
