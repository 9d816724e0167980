namespace FTM.Data.DB
{
    /// <summary>
    /// Defines a table relationship.
    /// </summary>
    /// <remarks>
    /// It states which data object refers to the current object within the indicated column number.
    /// </remarks>
    public sealed class DbLink
    {
        /// <summary>
        /// All three values are fixed at construction. The column index refers to the referring
        /// object's table, not to the table of the record that owns the link array.
        /// </summary>
        private IDbDataObjectMetaData _dataObject;
        private int _columnIndex;
        private LinkRemove _linkRemove;

        /// <summary>
        /// Creates a new instance of the <see cref="DbLink"/> class.
        /// </summary>
        /// <param name="dataObject">The referring data object.</param>
        /// <param name="columnIndex">The column index of the value referencing the parent.</param>
        /// <param name="linkRemove">How to remove the link in a bottom-up deletion</param>
        public DbLink(IDbDataObjectMetaData dataObject, int columnIndex, LinkRemove linkRemove)
        {
            this._dataObject = dataObject;
            this._columnIndex = columnIndex;
            this._linkRemove = linkRemove;
        }
        
        /// <summary>
        /// The referring data object.
        /// </summary>
        public IDbDataObjectMetaData DataObject
        {
            get { return _dataObject; }
        }
        
        /// <summary>
        /// The column index of the value referencing the parent.
        /// </summary>
        public int ColumnIndex
        {
            get { return _columnIndex; }
        }

        /// <summary>
        /// How to remove the link in a bottom-up deletion.
        /// </summary>
        public LinkRemove LinkRemove
        {
            get { return _linkRemove; }
        }
    }
}
