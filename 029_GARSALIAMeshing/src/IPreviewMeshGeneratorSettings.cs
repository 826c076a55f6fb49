/*
 * Declares the stripe, sampling and grid values a preview generator uses, with a change event,
 * plus the modes for finalizing a preview mesh.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using System;

namespace GARSALIA.Meshing;

public interface IPreviewMeshGeneratorSettings : ISettingsProfile, IBlurSerializable
{
	int InitialStitchingOverlap { get; set; }
	double StripeMaxDeviation { get; set; }
	double StripeMaxPointSpacing { get; set; }
	bool SamplingDensity { get; set; }
	double SamplingDensityValue { get; set; }

    double GridSize { get; set; }
    double HoleSize { get; set; }

    double GridMaxAngle { get; set; }

    event EventHandler OnSettingsChanged;
}

public enum PreviewMeshFinalizeMode
{
    Precise,
    Normal,
    Smooth,
    NearestNeighbour,
    Volume,
    EvenOddFill
}
