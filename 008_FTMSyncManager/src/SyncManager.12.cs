using DPI;
using DPI.Common;
using DPI.Linkage.DB.Process;
using DPI.Process;
using DPI.Process.Data;
using DPI.Process.DB;
using DPI.Process.Project;
using Ionic.Zip;
using log4net;
using Microsoft.Practices.CompositeUI.Utility;
using TaldaTor;
using TaldaTor.Data;
using TaldaTor.Data.DF;
using TaldaTor.Data.DF.Entity;
using TaldaTor.Data.DF.Utils;
using TaldaTor.Services;
using TaldaTor.Shared;
using taldaTor.Utils;
using SQLite.Synchronization.Common;
using SQLite.Synchronization.DesktopCE;
using Sync.BRATAVO;
using Sync.BRATAVO.Exception;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Sync.Data;
using Sync.Data.Model;
using Sync.Mapping;
using Sync.Shared;
using Sync.Shared.TreeId;
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.MF.ServiceProvider;
using WebServiceProxies.API3.ServiceProvider;
using Person = Sync.BRATAVO.Model.Person;

namespace FTM.Sync.Manager;

public partial class SyncManager : IDisposable
{
    #region Enums

    public enum OwnerType
    {
        Tree,
        Person,
        Fact,
        Citation,
        Source,
        Relationship
    }

    #endregion

    #region struct

    private struct PersonEntity
    {
        public DateTime createDate;
        public DateTime modifyDate;
        public string amtId;
        public long ftmId;
        public string familySearchId;
    }

    #endregion
}

[Serializable]
public class ImportMappingsException : Exception
{
    public ImportMappingsException()
    {
    }

    public ImportMappingsException(string message) : base(message)
    {
    }

    /// <summary>
    /// innerException must not be null: its Message is read before the base constructor runs, so
    /// null throws NullReferenceException. Its message becomes this exception's message.
    /// </summary>
    public ImportMappingsException(
        Exception innerException)
        : base(innerException.Message, innerException)
    {
    }

    public ImportMappingsException(
        string message,
        Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Lets a [Serializable] exception be rebuilt from serialized data, for example when it crosses
    /// an app domain boundary.
    /// </summary>
    protected ImportMappingsException(
        SerializationInfo info,
        StreamingContext ctxt)
        : base(info, ctxt)
    {
    }
}

class ExportIdsDownload : ProjectDownload
{
    #region constructor

    internal ExportIdsDownload(FTM.Services.MemberTreeAttributes treeInfo, string ftmTreeName)
    {
        _treeInfo = treeInfo;
        ProjectName = ftmTreeName;
        syncState.TaskType = FTM.Shared.SyncType.ExportIds;
    }

    #endregion

    #region protected methods

    protected override void BeginDownload()
    {
        downloadState = DownloadState.Begin;
        // BeginExportIds runs before SyncStart is stamped, so the start time excludes that call.
        // Listeners get OnSyncStarted only after the stamp is set.
        syncManager.BeginExportIds(syncState.SyncId, ProjectName);
        syncState.SyncStart = DateTime.Now;
        syncManager.OnSyncStarted(syncState);
    }

    protected override void DownloadChanges()
    {
        base.DownloadChanges();
    }

    protected override void EndDownload()
    {
    }

    protected override void TransformData()
    {
        // The state is set before the read, so if ReadProject throws, the task is still reported
        // as in the Transform stage.
        downloadState = DownloadState.Transform;
        projectData = syncManager.ReadProject(schemaType, syncState.DownloadFile);
    }

    #endregion

    #region private fields

    private FTM.Services.MemberTreeAttributes _treeInfo;

    #endregion
}
