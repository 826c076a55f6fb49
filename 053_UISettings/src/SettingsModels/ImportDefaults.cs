/*
 * Supplies the default import column layouts for each kind of measured geometry, as two answers
 * per import type: a list of formats, each an ordered column sequence, and a list of fields that
 * the type can use. GetDefaultFormats and GetDefaultFields switch on the ImportType and forward to
 * private properties, returning null for any type they do not list. Most field lists are built by
 * copying the shared position-and-direction columns, appending name and group, then appending the
 * type's size columns. Cylinders extend the circle list instead. The class holds no state, and
 * each property access builds new lists, so a caller can change what it gets back without
 * affecting later calls.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Import;

namespace UI.Settings.SettingsModels;
public class ImportDefaults
{
    const ImportField NAME = ImportField.Name;
    const ImportField MEASURED_X = ImportField.X;
    const ImportField MEASURED_Y = ImportField.Y;
    const ImportField MEASURED_Z = ImportField.Z;
    /// <summary>
    /// NOMINAL_I, NOMINAL_J and NOMINAL_K resolve to the same enum values as MEASURED_I, MEASURED_J
    /// and MEASURED_K below, so a layout using either set holds identical fields.
    /// </summary>
    const ImportField NOMINAL_I = ImportField.I;
    const ImportField NOMINAL_J = ImportField.J;
    const ImportField NOMINAL_K = ImportField.K;
    const ImportField MEASURED_I = ImportField.I;
    const ImportField MEASURED_J = ImportField.J;
    const ImportField MEASURED_K = ImportField.K;
    /// <summary>
    /// Group columns map to the Folder field.
    /// </summary>
    const ImportField GROUP = ImportField.Folder;
    const ImportField DESIGN_RADIUS = ImportField.Radius;
    const ImportField DESIGN_DIAMETER = ImportField.Diameter;
    const ImportField DESIGN_MAJOR_DIAMETER = ImportField.MajorDiameter;
    const ImportField DESIGN_MINOR_DIAMETER = ImportField.MinorDiameter;
    const ImportField DESIGN_LENGTH = ImportField.Length;
    const ImportField DESIGN_FOCAL_LENGTH = ImportField.FocalLength;
    const ImportField DESIGN_WIDTH = ImportField.Width;
    /// <summary>
    /// The angle column of a cone is the apex angle.
    /// </summary>
    const ImportField DESIGN_ANGLE = ImportField.ApexAngle;
    const ImportField SLOT_TYPE = ImportField.SlotType;
    const ImportField ROTATION_X = ImportField.RotationX;
    const ImportField ROTATION_Y = ImportField.RotationY;
    const ImportField ROTATION_Z = ImportField.RotationZ;

    /// <summary>
    /// Columns shared by most geometry types: measured position and direction, which every reader
    /// reads.
    /// </summary>
    private List<ImportField> DefaultFields => new()
    { MEASURED_X, MEASURED_Y, MEASURED_Z, MEASURED_I, MEASURED_J, MEASURED_K
    };

    /// <summary>
    /// Identity columns added on top of the shared columns for most types.
    /// </summary>
    private List<ImportField> DefaultGeomFields => new()
    {
        NAME, GROUP
    };

    /// <summary>
    /// One six-column layout, position then direction, which the plane formats reuse unchanged.
    /// </summary>
    private List<List<ImportField>> DefaultGeomFormats => new()
    {
        new List<ImportField>() {MEASURED_X, MEASURED_Y, MEASURED_Z, MEASURED_I, MEASURED_J, MEASURED_K},
    };

    /// <summary>
    /// Two point layouts, position only (three columns) and position with direction (six columns),
    /// shared by the point and cloud point formats.
    /// </summary>
    private List<List<ImportField>> CommonPointFormats => new()
    {
        new() {MEASURED_X, MEASURED_Y, MEASURED_Z},

        new() {MEASURED_X, MEASURED_Y, MEASURED_Z, MEASURED_I, MEASURED_J, MEASURED_K}
    };

    private List<List<ImportField>> DefaultPointFormats
    {
        get
        {
            var temp = new List<List<ImportField>>();

            // Starts from the two shared layouts so they come first, then adds a third led by the
            // name, giving X,Y,Z, then X,Y,Z,I,J,K, then Name,X,Y,Z.
            temp.AddRange(CommonPointFormats);
            temp.Add(new List<ImportField>(){NAME, MEASURED_X,
                                             MEASURED_Y, MEASURED_Z});
            return temp;
        }
    }

    /// <summary>
    /// Cloud points accept only the two unnamed layouts, not the name-led one that points add.
    /// </summary>
    private List<List<ImportField>> DefaultCloudPointFormats => CommonPointFormats;

    /// <summary>
    /// Cloud points get only the shared columns, without name or group.
    /// </summary>
    public List<ImportField> DefaultCloudPointFields => DefaultFields;

    /// <summary>
    /// Shared columns, then geometry columns.
    /// </summary>
    public List<ImportField> DefaultPointFields
    {
        get
        {
            // Copies the shared columns before appending, giving X, Y, Z, I, J, K, Name, Folder in
            // that order.
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);
            return fields;
        }
    }


    /// <summary>
    /// The two circle layouts differ only in the last column, radius or diameter, so a file can
    /// give either size.
    /// </summary>
    private List<List<ImportField>> DefaultCircleFormats => new()
    {
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
            MEASURED_I, MEASURED_J, MEASURED_K, DESIGN_RADIUS
        },
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
            MEASURED_I, MEASURED_J, MEASURED_K, DESIGN_DIAMETER
        },
    };
    private List<ImportField> DefaultCircleFields
    {
        get
        {
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);
            // Both radius and diameter go into the fields so that columns from either format are
            // offered; the result has ten entries.
            fields.Add(DESIGN_RADIUS);
            fields.Add(DESIGN_DIAMETER);
            return fields;
        }
    }

    /// <summary>
    /// Slot layouts have no direction columns; the second adds the slot type.
    /// </summary>
    private List<List<ImportField>> DefaultSlotFormats => new()
    {
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
             DESIGN_LENGTH, DESIGN_WIDTH
        },
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
             DESIGN_LENGTH, DESIGN_WIDTH, SLOT_TYPE
        },
    };

    private List<ImportField> DefaultSlotFields
    {
        get
        {
            // Unlike the slot formats, the fields also carry the direction columns, name and
            // group, ending with Length, Width, SlotType for eleven entries.
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);
            fields.Add(DESIGN_LENGTH);
            fields.Add(DESIGN_WIDTH);
            fields.Add(SLOT_TYPE);
            return fields;
        }
    }

    private List<List<ImportField>> DefaultPlaneFormats => DefaultGeomFormats;

    private List<ImportField> DefaultPlaneFields
    {
        get
        {
            // Planes add no size columns, so their fields match the eight point fields.
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);
            return fields;
        }
    }

    private List<List<ImportField>> DefaultLinesFormats => new()
    {
        new()
        {
            // The line layout takes its direction columns through the NOMINAL constants, followed
            // by the length.
            MEASURED_X, MEASURED_Y, MEASURED_Z, 
            NOMINAL_I, NOMINAL_J, NOMINAL_K,DESIGN_LENGTH
        },
    };
    private List<ImportField> DefaultLineFields
    {
        get
        {
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);
            fields.Add(NOMINAL_I);
            fields.Add(NOMINAL_J);
            fields.Add(NOMINAL_K);
            fields.Add(DESIGN_LENGTH);
            return fields;
        }
    }

    /// <summary>
    /// Cylinder layouts are the circle layouts with the length appended to each.
    /// </summary>
    private List<List<ImportField>> DefaultCylindersFormats => new()
    {
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
             MEASURED_I, MEASURED_J, MEASURED_K, DESIGN_RADIUS, DESIGN_LENGTH
        },
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
             MEASURED_I, MEASURED_J, MEASURED_K, DESIGN_DIAMETER, DESIGN_LENGTH
        },
    };

    private List<ImportField> DefaultCylinderFields
    {
        get
        {
            // Starts from the circle fields rather than the shared columns, so radius and diameter
            // come along and the result has eleven entries ending with Length.
            var fields = new List<ImportField>(DefaultCircleFields);
            fields.Add(DESIGN_LENGTH);
            return fields;
        }
    }

    private List<List<ImportField>> DefaultConesFormats => new()
    {
        new()
        {
            // A single cone layout: position, direction, length, then apex angle.
            MEASURED_X, MEASURED_Y, MEASURED_Z,
             MEASURED_I, MEASURED_J, MEASURED_K, DESIGN_LENGTH,
            DESIGN_ANGLE 
        }
    };
    private List<ImportField> DefaultConesFields
    {
        get
        {
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);

            fields.Add(DESIGN_LENGTH);
            fields.Add(DESIGN_ANGLE);
            return fields;
        }
    }

    private List<List<ImportField>> DefaultSpheresFormats => new()
    {
        new()
        {
            // Sphere layouts have no direction columns; they give position plus either radius or
            // diameter.
            MEASURED_X, MEASURED_Y, MEASURED_Z,
            DESIGN_RADIUS
        },
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
            DESIGN_DIAMETER
        },
    };
    /// <summary>
    /// Written out directly instead of being built on the shared columns, so the sphere fields hold
    /// no I, J or K and put the name before the position and the group after it.
    /// </summary>
    private List<ImportField> DefaultSpheresFields => new()
    {
        NAME, MEASURED_X, MEASURED_Y, MEASURED_Z, GROUP,
        DESIGN_RADIUS, DESIGN_DIAMETER
    };

    private List<List<ImportField>> DefaultEllipsesFormats => new()
    {
        new()
        {
            // Ellipse layouts give either both diameters or both radii after position and
            // direction; the radius entries use ImportField directly, as no named constant exists
            // for them.
            MEASURED_X, MEASURED_Y, MEASURED_Z,
            MEASURED_I, MEASURED_J, MEASURED_K,
            DESIGN_MAJOR_DIAMETER, DESIGN_MINOR_DIAMETER
        },
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
            MEASURED_I, MEASURED_J, MEASURED_K,
            ImportField.MajorRadius, ImportField.MinorRadius
        },
    };
    private List<ImportField> DefaultEllipsesFields
    {
        get
        {
            // All four size fields are appended so that either format's columns are offered, for
            // twelve entries.
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);
            fields.Add(ImportField.MajorDiameter);
            fields.Add(ImportField.MinorDiameter);
            fields.Add(ImportField.MajorRadius);
            fields.Add(ImportField.MinorRadius);
            return fields;
        }
    }

    /// <summary>
    /// Torii reuse the ellipse formats and fields unchanged.
    /// </summary>
    private List<List<ImportField>> DefaultTorusFormats => DefaultEllipsesFormats;
    private List<ImportField> DefaultTorusFields => DefaultEllipsesFields;

    private List<List<ImportField>> DefaultParaboloidFormats => new()
    {
        new()
        {
            MEASURED_X, MEASURED_Y, MEASURED_Z,
             MEASURED_I, MEASURED_J, MEASURED_K,
             DESIGN_LENGTH, DESIGN_FOCAL_LENGTH,
        },
    };

    private List<ImportField> DefaultParaboloidFields
    {
        get
        {
            var fields = new List<ImportField>(DefaultFields);
            fields.AddRange(DefaultGeomFields);
            // Adds length then focal length, matching the last two columns of the paraboloid
            // layout.
            fields.Add(DESIGN_LENGTH);
            fields.Add(DESIGN_FOCAL_LENGTH);
            return fields;
        }
    }

    private List<List<ImportField>> DefaultFrameFormats => new()
    {
        new()
        {
            // The frame layout puts the three rotation angles after position in place of direction
            // columns.
            MEASURED_X,MEASURED_Y, MEASURED_Z,
            ROTATION_X, ROTATION_Y, ROTATION_Z,
        }
    };

    /// <summary>
    /// Measured position plus name, group and the rotation angles the frame reader reads; no
    /// direction columns.
    /// </summary>
    private List<ImportField> DefaultFrameFields
    {
        get
        {
            // Starts from position only, giving X, Y, Z, Name, Folder, RotationX, RotationY,
            // RotationZ.
            var fields = new List<ImportField>() { MEASURED_X, MEASURED_Y, MEASURED_Z };
            fields.AddRange(DefaultGeomFields);
            fields.AddRange(new[] { ROTATION_X, ROTATION_Y, ROTATION_Z });
            return fields;
        }
    }

    public List<List<ImportField>> GetDefaultFormats(ImportType importType)
    {
        // Points and PointFeatures share the three point layouts; a type not named here falls to
        // the default arm, and the caller gets null.
        return importType switch
        {
            ImportType.Points or
            ImportType.PointFeatures => DefaultPointFormats,
            ImportType.CloudPoints => DefaultCloudPointFormats,
            ImportType.Circles => DefaultCircleFormats,
            ImportType.Planes => DefaultPlaneFormats,
            ImportType.Lines => DefaultLinesFormats,
            ImportType.Cylinders => DefaultCylindersFormats,
            ImportType.Slots => DefaultSlotFormats,
            ImportType.Cones => DefaultConesFormats,
            ImportType.Spheres => DefaultSpheresFormats,
            ImportType.Ellipses => DefaultEllipsesFormats,
            ImportType.Torii => DefaultTorusFormats,
            ImportType.Paraboloids => DefaultParaboloidFormats,
            ImportType.Frames => DefaultFrameFormats,
            _ => null,
        };
    }
    /// <summary>
    /// Returns null for any import type not listed; Points and PointFeatures share one column set.
    /// </summary>
    public List<ImportField> GetDefaultFields(ImportType importType)
    {
        return importType switch
        {
            ImportType.Points or
            ImportType.PointFeatures => DefaultPointFields,
            ImportType.CloudPoints => DefaultCloudPointFields,
            ImportType.Circles => DefaultCircleFields,
            ImportType.Planes => DefaultPlaneFields,
            ImportType.Lines => DefaultLineFields,
            ImportType.Cylinders => DefaultCylinderFields,
            ImportType.Slots => DefaultSlotFields,
            ImportType.Cones => DefaultConesFields,
            ImportType.Spheres => DefaultSpheresFields,
            ImportType.Ellipses => DefaultEllipsesFields,
            ImportType.Torii => DefaultTorusFields,
            ImportType.Paraboloids => DefaultParaboloidFields,
            ImportType.Frames => DefaultFrameFields,
            _ => null,
        };
    }
}
