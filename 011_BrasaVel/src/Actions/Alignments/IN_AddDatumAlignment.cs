/*
 * Adds an alignment whose behavior is a new AlignmentDatum, whichever constructor is used. When
 * AddAlignmentInputs runs, the optional GdtCheck path is parsed into a holder and copied
 * synchronously into the alignment's input bucket, so a datum alignment can carry one GDT check as
 * its input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Alignments
{
    [Category("Alignment")]
    [ExposeToScripting(Description = "Adds a datum alignment.")]
    public class IN_AddDatumAlignment : IN_AddAlignment
    {
        public IN_AddDatumAlignment()
        {
            // Each constructor creates the behavior the same way, so the alignment kind never
            // depends on which one was called.
            _alignmentBehavior = Activator.CreateInstance(typeof(AlignmentDatum)) as AlignmentBehavior;
        }

        [MultiConstructor("SingleInstrument",true)]
        public IN_AddDatumAlignment(string instrument, bool setAsActive = true, string gdtCheck = null) : base(instrument, setAsActive)
        {
            _alignmentBehavior = Activator.CreateInstance(typeof(AlignmentDatum)) as AlignmentBehavior;
            GdtCheck = gdtCheck;
        }

        [MultiConstructor("MultiInstrument")]
        public IN_AddDatumAlignment(List<string> instruments, bool setAsActive = true, string gdtCheck = null) : base(instruments, setAsActive)
        {
            _alignmentBehavior = Activator.CreateInstance(typeof(AlignmentDatum)) as AlignmentBehavior;
            GdtCheck = gdtCheck;
        }

        [CanBeNull]
        [BucketSingleInput("GDT Check to use for datum alignment.", PrescribedChild.Inputs, null, 2, false, "None")]
        public string GdtCheck { get; set; }
        
        protected override void AddAlignmentInputs()
        {
            // With no mapped command or no created alignment there is no bucket to copy into, so
            // nothing happens.
            if (_typedMappedCommand?.AlignmentToy == null)
                return;

            Cubby gdtCheck;
            InputValidator.Parse(()=> GdtCheck, out gdtCheck);
            var nominalBucket = _typedMappedCommand.AlignmentToy.GetInputBucket(false);

            // If parsing gives no holder, no copy is made and the alignment keeps an empty input.
            if (gdtCheck != null)
            {
                // RunSync makes the copy complete before the method returns.
                CopyCommand copyCad = new CopyCommand(_typedMappedCommand.Facade, new[] { gdtCheck }, nominalBucket, false);
                RunSync(copyCad);
            }
        }
    }
}
