using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace FTM.Sync.Mapping
{
    /// <summary>
    /// The tree's sync state row; only the flag that marks a sync in progress is read here.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="State")]
    [DataContractAttribute(IsReference=true)]
    [Serializable()]
    public class State : EntityObject
    {
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int64 _Id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsSyncing
        {
            get { return _IsSyncing; }
            set
            {
                ReportPropertyChanging("IsSyncing");
                _IsSyncing = StructuralObject.SetValidValue(value, "IsSyncing");
                ReportPropertyChanged("IsSyncing");
            }
        }
        private global::System.Boolean _IsSyncing;
    }

    /// <summary>
    /// A media file queued for upload or download.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="Media")]
    [DataContractAttribute(IsReference=true)]
    [Serializable()]
    public class Media : EntityObject
    {
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int64 _Id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Path
        {
            get { return _Path; }
            set
            {
                ReportPropertyChanging("Path");
                _Path = StructuralObject.SetValidValue(value, true, "Path");
                ReportPropertyChanged("Path");
            }
        }
        private global::System.String _Path;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 State
        {
            get { return _State; }
            set
            {
                ReportPropertyChanging("State");
                _State = StructuralObject.SetValidValue(value, "State");
                ReportPropertyChanged("State");
            }
        }
        private global::System.Int32 _State;
    }
}
