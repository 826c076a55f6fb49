/*
 * Keeps a serializable list of selectable targets. Each target has a name, offsets, manual ADM
 * offset data and target attributes. SelectableTargets finds a target by its lastSelected flag and
 * moves that flag with SetSelected. SetSelected clears the flag on every target before setting it
 * on each target whose name matches. Each Serialize method and its protected constructor share one
 * field order, with targAtt written last.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments
{
    [Blur("SelectableTarget", 0)]
    [DebuggerDisplay("{name} | {targAtt.targType} | {planarOffset} | {radialOffset}")]
    public class SelectableTarget : IBlurSerializable
    {
        public string name { get; set; }
        public double planarOffset { get; set; }
        public double radialOffset { get; set; }
        public bool lastSelected { get; set; }
        public double manualADMOffset;
        public bool needsManualADMOffsetSet;
        public TargetAttributes targAtt { get; private set; }

        public void Serialize(BlurSerializer s)
        {
            s.Write(name);
            s.Write(planarOffset);
            s.Write(radialOffset);
            s.Write(lastSelected);
            s.Write(manualADMOffset);
            s.Write(needsManualADMOffsetSet);
            s.Write(targAtt);
        }

        protected SelectableTarget(BlurSerializer s)
        {
            name = s.ReadString();
            planarOffset = s.ReadDouble();
            radialOffset = s.ReadDouble();
            lastSelected = s.ReadBool();
            manualADMOffset = s.ReadDouble();
            needsManualADMOffsetSet = s.ReadBool();

            // targAtt is a nested Blur object read back through ReadObject and a cast, unlike the
            // primitive fields above it.
            targAtt = (TargetAttributes)s.ReadObject();
        }

        /// <summary>
        /// Only targAtt is set here. The name stays null, and the offsets and flags keep their
        /// defaults until the caller assigns them.
        /// </summary>
        public SelectableTarget(targetType _targetType, bool canDoTooling = true)
        {
            targAtt = new TargetAttributes(_targetType, canDoTooling);
        }
    }


    [Blur("SelectableTargets", 0)]
    [DebuggerDisplay("{ToString()}")]
    public class SelectableTargets : IBlurSerializable
    {
        public List<SelectableTarget> targets;

        public void Serialize(BlurSerializer s)
        {
            s.WriteObjects(targets);
        }

        protected SelectableTargets(BlurSerializer s)
        {
            targets = s.ReadObjectList<SelectableTarget>();
        }

        public SelectableTargets()
        {
            targets = new List<SelectableTarget>();
        }

        public List<string> GetNames()
        {
            List<string> rtn = new List<string>();

            foreach (var t in targets)
            {
                rtn.Add(t.name);
            }

            return rtn;
        }

        public string GetLastSelectedName()
        {
            foreach (var t in targets)
            {
                if (t.lastSelected)
                {
                    return t.name;
                }
            }
            // Returns an empty string when no target is flagged or when the list is empty.
            return "";
        }

        public int GetLastSelectedIndex()
        {
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i].lastSelected)
                {
                    return i;
                }
            }
            // Returns 0 when nothing is flagged, which is the same result as when the first target
            // is flagged. An empty list also gives 0, which is not a valid index in that case.
            return 0;
        }

        public bool SetSelected(string name)
        {
            // The first pass only checks that the name exists. An unknown name returns false and
            // leaves the current selection untouched.
            bool nameFound = false;
            foreach (var t in targets)
            {
                if (t.name == name)
                    nameFound = true;
            }

            if (!nameFound)
                return false;
      

            // The second pass clears every flag and sets it on each matching target. If two
            // targets share the name, both end up flagged.
            foreach (var t in targets)
            {
                t.lastSelected = false;
                if (t.name == name)
                {
                    t.lastSelected = true;
                }
            }
            return true;
        }

        public SelectableTarget GetSelected()
        {
            foreach (var t in targets)
            {
                if (t.lastSelected)
                {
                    return t;
                }
            }

            // Returns null when no target is flagged, so callers must check the result before
            // using it.
            return null;
        }

        public override string ToString()
        {
            string dets = "";
            foreach (var t in targets)
            {
                string append = "Name: " + t.name + " Planar Offset: " + t.planarOffset.ToString() + " Radial Offset: " + t.radialOffset.ToString() + " Last Selected=" + t.lastSelected.ToString() + " Manual ADM Offset=" + t.manualADMOffset.ToString() + " Needs Manual ADMO ffset Set=" + t.needsManualADMOffsetSet.ToString() + "\n";
                dets += append;
            }

            // An empty list replaces the text with a fixed message. Otherwise each target adds one
            // line ending in a newline.
            if (targets.Count <= 0)
            {
                dets = "No SelectableTargets found.";
            }
            return dets;
        }
    }


}
