/*
 * Declares the context types for the ExplodeCADModel walk. The managed subclass of PRCWalkContextM
 * carries a root name, a root folder and a list of folders, and the 8-byte struct holds one long.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GARSALIA.CAD;

internal class ExplodeCADModel_PRCWalkContextM : PRCWalkContextM
{
	public string RootName;
	public CADFolder RootFolder;
	public List<CADFolder> FolderStack;
}

/// <summary>
/// Size = 8 matches the single long field exactly, so this struct has no trailing padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
unsafe struct ExplodeCADModel_PRCWalkContext
{
	private long m_nId_eType_arsEntities_puc_erc_posContext__UndoRecord;
};
