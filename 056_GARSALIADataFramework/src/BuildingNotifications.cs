using System;
using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Framework
{
    /// <summary>This describes all the notifications that are passed to another thread on a building, based on
    /// what changes were made to that building.</summary>
    public abstract class BuildingNotification
    {
        protected BuildingNotification()
        {
        }
    }

    // Used to setting some toys to be drawn as "dirty" in the UI.
    public class ToysDirtied : BuildingNotification
    {
        public ToysDirtied(HashSet<IDirtManagement> dirtiedToys)
        {
            DirtiedToys = dirtiedToys;
        }

        public HashSet<IDirtManagement> DirtiedToys { get; }
    }

    // as above, but they no longer need drawing dirty.
    public class ToysCancelledComputing : BuildingNotification
    {
        public ToysCancelledComputing(HashSet<IDirtManagement> cancelledToys)
        {
            CancelledToys = cancelledToys;
        }

        public HashSet<IDirtManagement> CancelledToys { get; }
    }

    public class BuildingSweepingChanged : BuildingNotification
    {
        public BuildingSweepingChanged(bool wasCancelled = false)
        {
            WasCancelled = wasCancelled;
        }

        public bool WasCancelled { get; }
    }

    public class ToyCleaned : BuildingNotification
    {
        public ToyCleaned(IDirtManagement cleanedToy)
        {
            CleanedToy = cleanedToy;
        }

        public IDirtManagement CleanedToy { get; }
    }

    /// <summary>Notifies that a toy needs updated graphics based on simple modifications to it's properites.</summary>
    public class ToyUpdated : BuildingNotification
    {
        public Toy UpdatedToy { get; }

        public ToyUpdated(Toy updatedToy)
        {
            UpdatedToy = updatedToy;
        }
    }

    public class ToysUpdated : BuildingNotification
    {
        public HashSet<Toy> UpdatedToys { get; }

        public ToysUpdated(HashSet<Toy> updatedToys)
        {
            UpdatedToys = updatedToys;
        }
    }

    public class MeshAppended : BuildingNotification
    {
        public Toy MeshToy { get; }
        public NMesh NewMeshChunk { get; }

        public MeshAppended(Toy mesh, NMesh newMeshChunk)
        {
            MeshToy = mesh;
            NewMeshChunk = newMeshChunk;
        }
    }

    public class GraphicsUpdate : BuildingNotification
    {
        public GraphicsUpdate(Toy toyToGraphicallyUpdate, bool affectsCalloutAnchorPosition = false)
        {
            ToUpdate = toyToGraphicallyUpdate;
            AffectsCalloutAnchorPosition = affectsCalloutAnchorPosition;
        }

        public Toy ToUpdate { get; }
        public bool AffectsCalloutAnchorPosition { get; }
    }


    public class FrozenStateChanged : BuildingNotification
    {
        public FrozenStateChanged(IComputable computable)
        {
            Computable = computable;
        }

        public IComputable Computable { get; }
    }

    public class LockStateChanged : BuildingNotification
    {
        public LockStateChanged(Toy lockedOrUnlockedToy)
        {
            this.Toy = lockedOrUnlockedToy;
        }

        public Toy Toy { get; }
    }

    public class QuickMeshRebuildStatusChanged : BuildingNotification
    {
        public QuickMeshRebuildStatusChanged(Toy meshOutput, Toy meshComputer = null, bool updateGraphics = false)
        {
            Computer = meshComputer;
            Output = meshOutput;
            UpdateGraphics = updateGraphics;
        }

        public Toy Computer { get; }
        public Toy Output { get; }
        public bool UpdateGraphics { get; }
    }

	/// <summary>Indicates a toy was added to a parent at a certain index.
	/// Clients use this along with CubbyRemoved to make updates.</summary>
	[System.Diagnostics.DebuggerDisplay("INSERTED CUBBY FOR {insertedCubbiesToy}")]
	public class CubbyInserted : BuildingNotification
	{
		/// <summary>The thing the toy got attached to that spawned this notification.</summary>
		public Thing Parent { get; }

		/// <summary>The cubby that was inserted.</summary>
		public Cubby InsertedCubby { get; }

		/// <summary>The index of the insertedCubby.</summary>
		public int InsertedCubbyIndex { get; }

		/// <summary>Who got attached.</summary>
		public Toy InsertedCubbiesToy { get; }

		/// <summary>Was the incoming cubby was a first holder of something. Most clients don't care about this.
		/// It is useful if you have something that will act differently based on if they hold a toy or not.</summary>
		public bool IsCubbyFirstHolder { get; }

		public CubbyInserted(Thing parent, Cubby insertedCubby, int insertedIndex, Toy insertedCubbiesToy, bool isCubbyFirstHolder)
		{
			this.Parent = parent;
			this.InsertedCubby = insertedCubby;
			this.InsertedCubbyIndex = insertedIndex;
			this.InsertedCubbiesToy = insertedCubbiesToy;
			this.IsCubbyFirstHolder = isCubbyFirstHolder;
		}
	}

	/// <summary>Indicates a cubby was removed from a parent.
	/// Clients use this along with CubbyInserted to make updates.</summary>
	[System.Diagnostics.DebuggerDisplay("REMOVED CUBBY FOR {removedCubby}")]
	public class CubbyRemoved : BuildingNotification
	{
		/// <summary>The thing the cubby got taken out of that spawned this notification.</summary>
		public Thing Parent { get; }

		/// <summary>The toy the parent was.</summary>
		public Toy ParentsToy { get; }

		/// <summary>The cubby removed from the Parent or Building.</summary>
		public Cubby RemovedCubby { get; }

		public CubbyRemoved(Thing parent, Toy parentsToy, Cubby removedCubby)
		{
			this.Parent = parent;
			this.ParentsToy = parentsToy;
			this.RemovedCubby = removedCubby;
		}
	}

	/// <summary>Indicates the cubby was reparented to another toy.
	///  This has not been done in the past and is unused.</summary>
	public class CubbyParentChanged : BuildingNotification
	{
		//<summary>The cubby that is being moved.</summary>
		public Cubby cubbyBeingMoved;

		//<summary>The toy that the cubby holds.</summary>
		public Toy toyBeingMoved;

		//<summary>The thing that held the cubby previously.</summary>
		public Thing oldParent;

		//<summary>The thing that holds the cubby now.</summary>
		public Thing newParent;

		//<summary>The index into the new parent's list of cubbies.</summary>
		public int indexInNewParent;
	}

	/// <summary>Indicates a cubby previously pointed to no toy, and now the cubby points to a toy, which is now included in the building.</summary>
	[System.Diagnostics.DebuggerDisplay("ATTACHED TOY {attachedToy}")]
	public class ToyAttachedToCubby : BuildingNotification
	{
		/// <summary>The cubby that the toy was attached to to cause this change.</summary>
		public Cubby Cubby { get; }

		/// <summary>The toy that got attached to the cubby.</summary>
		public Toy AttachedToy { get; }

		/// <summary>This is the next index in the first holder of the toy. This is useful for shuffling holders
		/// at render time.</summary>
		public int IndexInNewParent { get; }

		/// <summary>Was the cubby the first cubby of the toy. Most clients don't need this, but those that provide visuals
		/// might be able to use it to decide how to update.</summary>
		public bool IsCubbyFirstHolder { get; }

		public ToyAttachedToCubby(Cubby cub, Toy attachedToy, int indexInNewParent, bool isCubbyFirstHolder)
		{
			this.Cubby = cub;
			this.AttachedToy = attachedToy;
			this.IndexInNewParent = indexInNewParent;
			this.IsCubbyFirstHolder = isCubbyFirstHolder;
		}
	}

	/// <summary>Indicates that the toy that was attached to the cubby is now detached. But the cubby still
	/// exists in the graph.</summary>
	[System.Diagnostics.DebuggerDisplay("DETACHED TOY {detachedToy}")]
	public class ToyDetachedFromCubby : BuildingNotification
	{
		/// <summary>The cubby previously holding a now detached toy.</summary>
		public Cubby Cubby { get; }

		/// <summary>The parent of the cubby previously holding the now detached toy.</summary>
		public Thing ParentOfCubby { get; }

		/// <summary>The toy that must be cleaned up.</summary>
		public Toy DetachedToy { get; }

		/// <summary>Normally remains empty, but caller provides a list of things to graphically update.</summary>
		public IList<Cubby> RemainingHoldersOfDetachedToy { get; }

		public ToyDetachedFromCubby(Cubby cub, Thing parentOfCubby, Toy detachedToy, IList<Cubby> remainingHoldersOfDetachedToy)
		{
			this.Cubby = cub;
			this.ParentOfCubby = parentOfCubby;
			this.DetachedToy = detachedToy;
			this.RemainingHoldersOfDetachedToy = remainingHoldersOfDetachedToy;
		}
	}

	/// <summary>Indicates that the toy was renamed. It isn't relisted under every cubby however.
	/// Some clients might need to take this change at the cubby level instead.</summary>
	[System.Diagnostics.DebuggerDisplay("RENAMED {renamedToy}")]
	public class ToyRenamed : BuildingNotification
	{
		public Toy RenamedToy { get; }

		public ToyRenamed(Toy renamedToy)
		{
			this.RenamedToy = renamedToy;
		}
	}

	/// <summary>Indicates that a replacement took place.</summary>
	[System.Diagnostics.DebuggerDisplay("SWAPPED {oldToy} FOR {newToy}")]
	public class ToySwappedKeepingCubbiesThatHoldIt : BuildingNotification
	{
		/// <summary>The toy that the cubbies left.</summary>
		public Toy OldToy { get; }
		/// <summary>The toy that the cubbies now point to.</summary>
		public Toy NewToy { get; }
		/// <summary>All the cubbies that point to the new toy.</summary>
		public IReadOnlyList<Cubby> NewToyHolders { get; }
		/// <summary>If true, then clients that care might modify the visibility of the new toy holders.
		/// So they can save presentation details (most clients) it's still the same 
		/// around.</summary>
		public bool MatchVisibilityToOld { get; }

		/// <summary>Creates a new change notification for the replacement of a toy.</summary>
		public ToySwappedKeepingCubbiesThatHoldIt(Toy oldToy, Toy newToy, List<Cubby> newToyHolders, bool matchVisibilityToOld)
		{
			OldToy = oldToy;
			NewToy = newToy;
			NewToyHolders = newToyHolders;
			MatchVisibilityToOld = matchVisibilityToOld;
		}
	}

	public class GeneralMessage : BuildingNotification
	{
		/// <summary>
		/// When killMessage is true, Id presumably identifies a message to remove; only the flag is
		/// stored here.
		/// </summary>
		public readonly string Message;
		public readonly TimeSpan Duration;
		public readonly bool TranslateOnReceipt;
		public readonly object Id;
		public readonly bool KillMessage;

		public GeneralMessage(string message, TimeSpan duration, bool translateOnReceipt = false, object id = null, bool killMessage = false)
		{
			Message = message;
			Duration = duration;
			TranslateOnReceipt = translateOnReceipt;
			Id = id;
			KillMessage = killMessage;
		}
	}

	public class BuildingDirtyChanged : BuildingNotification
	{
		public BuildingDirtyChanged()
		{
		}
	}
}
