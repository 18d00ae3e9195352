using System;

namespace Rendario.Applications.Perseus.Base.Interfaces
{
    /// <summary>
    /// Permission restriction to perform on a sample's layer's. 
    /// </summary>
    [Flags]
    public enum LayerPermission : int
    {
        /// <summary>
        /// No permission.  Same as all disabled.
        /// </summary>
        None = 0,
        /// <summary>
        /// Layer can be deleted.
        /// </summary>
        Delete = 1,
        /// <summary>
        /// Layer can be reordered.  Requires Edit, Resize, and Rename.
        /// </summary>
        Reorder = 2,
        /// <summary>
        /// Layer can be renamed.  Relative to default naming convention.
        /// </summary>
        Rename = 4,
        /// <summary>
        /// Layer's raw information can be edited.  Dimension are managed as a whole
        /// </summary>
        Resize = 8,
        /// <summary>
        /// Layer can be moved.  Requires Edit.
        /// </summary>
        Move = 16,
        /// <summary>
        /// The layer can be aligned to grids.  Requires Edit and Move.
        /// </summary>
        Align = 32,
        /// <summary>
        /// The layer can be copied. Requires Edit and Rename.
        /// </summary>
        Copy = 64,
        /// <summary>
        /// The layer's information can be exported.
        /// </summary>
        Export = 128,
        /// <summary>
        /// The layer's information can be modified.
        /// </summary>
        Edit = 256,
        /// <summary>
        /// The layer can be rotated. Requires Edit and Rename.
        /// </summary>
        Rotate = 512,
        /// <summary>
        /// All layer's actions and controls are valid / enabled.
        /// </summary>
        All = Delete | Reorder | Rename | Resize | Move | Align | Copy | Export | Edit | Rotate
    }
}
