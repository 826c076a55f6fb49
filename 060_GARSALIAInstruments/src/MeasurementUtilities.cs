using System;
using System.Collections.Generic;
using GARSALIA.Logging;
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    /// <summary>
    /// Shared static state tracks the last reported pose and joints, so every caller shares one
    /// baseline.
    /// </summary>
    public static class MeasurementUtilities
    {
        static NVector3 approachVector = new NVector3(0, 0, 1);
        private static NVector3 approachPoint;
        static bool wasStable = false;

        static long lastTicks;
        static NVector3 lastPosition;

        static NVector3 last3dUpdatePosition;
        static NAngleVector last3dUpdateRotation;

        static NTransform last6dUpdate;   //used for tracking motion
        static List<double> lastJointAngles = new List<double>();

        static readonly ILogIt logger = LogItFactory.Instance.GetLogger("Measurement");

        public static bool RotatedBeyondTolerance(NAngleVector currentRotation, double updateRotationTolerance)
        {
            // The first call compares against a zero rotation.
            if (last3dUpdateRotation == null)
            {
                last3dUpdateRotation = new NAngleVector();
            }

            double dx, dy, dz;
            dx = currentRotation.rX - last3dUpdateRotation.rX;
            dy = currentRotation.rY - last3dUpdateRotation.rY;
            dz = currentRotation.rZ - last3dUpdateRotation.rZ;

            // A change past the tolerance in either direction on any axis counts.
            // The baseline changes only when true is returned.
            if ((Math.Abs(dx) > updateRotationTolerance) || (Math.Abs(dy) > updateRotationTolerance) || (Math.Abs(dz) > updateRotationTolerance))
            {
                last3dUpdateRotation = currentRotation;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Compares against the pose of the last reported move (identity on the first call). The
        /// baseline changes only when true is returned.
        /// </summary>
        public static bool Moved6dBeyondTolerance(NTransform currentXform, double update6dTolerance)
        {
            if (last6dUpdate == null)
            {
                last6dUpdate = new NTransform();
            }

            if (last6dUpdate.IsEqualWithinTolerance(currentXform, update6dTolerance))
            {
                return false;
            }
            else
            {
                last6dUpdate = currentXform;
                return true;
            }
        }

        public static bool MovedJointsBeyondTolerance(List<double> jointAngles, double jointAngleUpdateTolerance)
        {
            bool isChanged = false;

            // Same count: compare each angle. A different count replaces the stored list and
            // always reports a change.
            if ((lastJointAngles?.Count ?? 0) == (jointAngles?.Count ?? 0))
            {
                for (int i = 0; i < (jointAngles?.Count ?? 0); i++)
                {
                    // Every angle is checked without stopping early; all are copied below when any
                    // changed.
                    if (!lastJointAngles[i].IsEqualWithinTolerance(jointAngles[i], jointAngleUpdateTolerance))
                    {
                        isChanged = true;
                    }
                }
            }
            else
            {
                // Always true in this branch, since the counts already differ.
                if ((lastJointAngles?.Count ?? 0) != (jointAngles?.Count ?? 0))
                {
                    lastJointAngles.Clear();
                    for (int i = 0; i < (jointAngles?.Count ?? 0); i++)
                    {
                        lastJointAngles.Add(jointAngles[i]);
                    }

                    isChanged = true;
                }
            }

            if (isChanged)
            {
                for (int i = 0; i < (jointAngles?.Count ?? 0); i++)
                {
                    lastJointAngles[i] = jointAngles[i];
                }
            }

            return isChanged;
        }

        /// <summary>
        /// Direction in which the probe approached the point: the unit vector of its last move
        /// longer than minMove; while it moves less, the previous direction is kept.
        /// </summary>
        public static NVector3 GetApproachVector(NVector3 point, double minMove = 1.0)
        {
            var move = point - approachPoint;
            wasStable = move.Length() < minMove;
            if (!wasStable)
            {
                approachVector = move.Normalize();
                approachPoint = point;
            }
            return approachVector;
        }
    }
}
