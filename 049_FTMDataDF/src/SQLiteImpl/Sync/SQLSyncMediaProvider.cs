/*
 * Keeps one row per media item in the Sync_Media SQLite table, holding its path, sync state,
 * attempt count, ids and an optional endpoint, and answers the sync engine's questions about which
 * items to retry, finalize, count or remove. Each public method passes its SQL to
 * ExecuteCommandSync as a callback that returns early on a null connection, so the method falls
 * back to its starting value, and it rethrows any exception as DataIsNotAvailableException. Row
 * reads go through ParseResults, which maps columns by position into MediaEntity. Endpoints are
 * written as XML by GetEndpointType and read back by GetEndpoint. States are stored as MediaStatus
 * names, so the literal state strings in the queries must match those enum names exactly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Services;
using FTM.Shared;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
  internal class SQLSyncMediaProvider : SQLSyncProvider, ISyncMediaProvider
  {
    public SQLSyncMediaProvider(IDatabaseQueue dbQueue)
      : base(dbQueue)
    {
    }

    /// <summary>
    /// Every query and SyncMediaTableExists use this name. InsertMedia's MAX(Id) query spells the
    /// same name out literally, so the two must stay equal.
    /// </summary>
    public override string TableName
    {
      get { return "Sync_Media"; }
    }

    /// <summary>
    /// Returns every row not in Done, Ignore or Undefined. With checkOnlyUpload set, it also drops
    /// the three download-side states, leaving upload work and any other state. If the table is
    /// absent, it returns an empty list rather than throwing.
    /// </summary>
    public IList<MediaEntity> GetMediaItemsToRetry(bool checkOnlyUpload = false)
    {
      var mediaToRetry = new List<MediaEntity>();
      if (SyncMediaTableExists())
        try
        {
          ExecuteCommandSync(conn =>
            {
              if (conn == null)
                return;
              string sql;
              // For example, a row in NeedsDownload is returned when checkOnlyUpload is false but
              // skipped when it is true. A row in UploadError is returned either way.
              if (checkOnlyUpload)
              {
                sql = "SELECT * FROM " + TableName + " WHERE State <> 'Done' AND State <> 'Ignore' AND State <> 'Undefined' AND State <> 'NeedsDownload' AND State <> 'Downloading' AND State <> 'DownloadError';";
              }
              else
              {
                sql = "SELECT * FROM " + TableName + " WHERE State <> 'Done' AND State <> 'Ignore' AND State <> 'Undefined';";
              }

              // The HasRows guard keeps the original empty list when nothing matches, so callers
              // always get a non-null list.
              using (var reader = GetSQLiteCommand(sql).ExecuteReader())
                if (reader.HasRows)
                  mediaToRetry = ParseResults(reader);
            });
        }
        catch (Exception exc)
        {
          // Wrapping the failure keeps the provider's error contract uniform: callers catch
          // DataIsNotAvailableException whether the table query, the connection or the row parsing
          // failed.
          throw new DataIsNotAvailableException("", exc);
        }
      return mediaToRetry;
    }

    /// <summary>
    /// Returns the rows already in Done. It returns early with an empty list when the table does
    /// not exist.
    /// </summary>
    public IList<MediaEntity> GetMediaItemsToFinalize()
    {
      var mediaItemsToFinalize = new List<MediaEntity>();
      if (!SyncMediaTableExists())
        return mediaItemsToFinalize;
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            using (var reader = GetSQLiteCommand("SELECT * FROM " + TableName + " WHERE State = 'Done';").ExecuteReader())
              if (reader.HasRows)
                mediaItemsToFinalize = ParseResults(reader);
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return mediaItemsToFinalize;
    }

    /// <summary>
    /// Despite its name, this looks up a single row by primary key and returns the first parsed row
    /// or null. It does not filter by state.
    /// </summary>
    public MediaEntity GetMediaItemsToRetry(long mediaId)
    {
      var mediaToRetry = new List<MediaEntity>();
      if (SyncMediaTableExists())
        try
        {
          ExecuteCommandSync(conn =>
            {
              if (conn == null)
                return;

              var sql = "SELECT * FROM " + TableName + " WHERE ID = ?;";
              SQLiteCommand command = GetSQLiteCommand(sql);
              command.Parameters.Add(new SQLiteParameter { Value = mediaId });
              using (var reader = command.ExecuteReader())
                if (reader.HasRows)
                  mediaToRetry = ParseResults(reader);
            });
        }
        catch (Exception exc)
        {
          throw new DataIsNotAvailableException("", exc);
        }
      if (mediaToRetry.Count > 0)
        return mediaToRetry[0];
      return null;
    }

    /// <summary>
    /// Collects rows in any of the three error states. The names come from MediaStatus.ToString, so
    /// they stay in step with the values UpdateMedia writes.
    /// </summary>
    public List<MediaEntity> GetMediaItemsWithErrors()
    {
      var mediaWithError = new List<MediaEntity>();
      if (SyncMediaTableExists())
        try
        {
          ExecuteCommandSync(conn =>
            {
              if (conn == null)
                return;
              var sql = "SELECT * FROM " + TableName + " WHERE State = @uploadError OR State = @downloadError OR State = @fileNotFoundError;";
              var command = GetSQLiteCommand(sql);
              command.Parameters.Add(new SQLiteParameter("@uploadError", MediaStatus.UploadError.ToString()));
              command.Parameters.Add(new SQLiteParameter("@downloadError", MediaStatus.DownloadError.ToString()));
              command.Parameters.Add(new SQLiteParameter("@fileNotFoundError", MediaStatus.LocalMediaMissing.ToString()));
              using (var reader = command.ExecuteReader())
                if (reader.HasRows)
                  mediaWithError = ParseResults(reader);
            });
        }
        catch (Exception exc)
        {
          throw new DataIsNotAvailableException("", exc);
        }
      return mediaWithError;
    }

    /// <summary>
    /// Returns the row with this primary key, or null when there is no such row, no table or no
    /// connection.
    /// </summary>
    public MediaEntity GetMediaById(long Id)
    {
      MediaEntity result = null;
      try
      {
        if (SyncMediaTableExists())
          ExecuteCommandSync(conn =>
            {
              if (conn == null)
                return;
              var sql = "SELECT * FROM " + TableName + " WHERE Id = ?;";
              var command = GetSQLiteCommand(sql);
              command.Parameters.Add(new SQLiteParameter { Value = Id });
              using (var reader = command.ExecuteReader())
              {
                var mediaList = ParseResults(reader);
                if (mediaList.Count > 0)
                  result = mediaList[0];
              }
            });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return result;
    }

    /// <summary>
    /// Counts rows still moving through the pipeline by excluding finished, failed, ignored,
    /// undefined and missing-file states. The Needs and in-progress states, and any other state,
    /// are counted. Unlike the list readers, this does not check that the table exists, so a
    /// missing table surfaces as DataIsNotAvailableException.
    /// </summary>
    public long CountMediaItemsInProcess()
    {
      long count = 0;
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            var sql = "SELECT COUNT(Id) FROM " + TableName + " WHERE (State <> 'Done' AND State <> 'UploadError' AND State <> 'DownloadError' AND State <> 'Ignore' AND State <> 'Undefined' AND State <> 'LocalMediaMissing');";
            var command = GetSQLiteCommand(sql);
            // COUNT always yields one integer row, 0 when nothing matches, so the Int64 cast has a
            // value to unbox.
            count = (Int64)command.ExecuteScalar();
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return count;
    }

    /// <summary>
    /// Counts rows queued for download or downloading now.
    /// </summary>
    public long CountDownloadingMedia()
    {
      long count = 0;
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            var sql = "SELECT COUNT(Id) FROM " + TableName + " WHERE State = 'Downloading' OR State = 'NeedsDownload';";
            var command = GetSQLiteCommand(sql);
            count = (Int64)command.ExecuteScalar();
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return count;
    }

    /// <summary>
    /// Counts rows queued for upload or uploading now.
    /// </summary>
    public long CountUploadingMedia()
    {
      long count = 0;
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            var sql = "SELECT COUNT(Id) FROM " + TableName + " WHERE State = 'Uploading' OR State = 'NeedsUpload';";
            var command = GetSQLiteCommand(sql);
            count = (Int64)command.ExecuteScalar();
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return count;
    }

    public long CountUploadingMediaWithoutAMTId()
    {
      long count = 0;
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            // Narrows the uploading count to rows whose AmtID hex text equals the literal.
            // GetMediaItemsThatAreUploaded applies the opposite <> test to the same literal.
            var sql = "SELECT COUNT(Id) FROM " + TableName + " WHERE (State = 'Uploading' OR State = 'NeedsUpload') AND HEX(AmtID) = '00000000000000000000000000000000';;";
            var command = GetSQLiteCommand(sql);
            count = (Int64)command.ExecuteScalar();
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return count;
    }

    /// <summary>
    /// Returns uploading or queued-for-upload rows whose AmtID differs from the literal in
    /// CountUploadingMediaWithoutAMTId. The table check runs inside the callback, so a missing
    /// table yields an empty list.
    /// </summary>
    public List<MediaEntity> GetMediaItemsThatAreUploaded()
    {
      var results = new List<MediaEntity>();
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            if (SyncMediaTableExists())
            {
              var sql = "SELECT * FROM " + TableName + " WHERE (State = 'Uploading' OR State = 'NeedsUpload') AND HEX(AmtID) <> '00000000000000000000000000000000';";
              using (var reader = GetSQLiteCommand(sql).ExecuteReader())
                results = ParseResults(reader);
            }
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return results;
    }

    public void RemoveMediaItem(MediaEntity mediaItem)
    {
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            if (SyncMediaTableExists())
            {
              // Deletes by primary key. Removing a row that is already gone affects nothing and is
              // not reported.
              var sql = "DELETE FROM " + TableName + " WHERE Id = @id;";
              var command = GetSQLiteCommand(sql);
              command.Parameters.Add(new SQLiteParameter("@id", mediaItem.Id));
              command.ExecuteNonQuery();
            }
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
    }

    /// <summary>
    /// This overload deletes by FtmMediaId, so it removes every row carrying that id, not just one.
    /// </summary>
    public void RemoveMediaItem(int mediaItemFtmId)
    {
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            if (SyncMediaTableExists())
            {
              var sql = "DELETE FROM " + TableName + " WHERE FtmMediaId = @id;";
              var command = GetSQLiteCommand(sql);
              command.Parameters.Add(new SQLiteParameter("@id", mediaItemFtmId));
              command.ExecuteNonQuery();
            }
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
    }

    /// <summary>
    /// Moves failed and interrupted transfers back to their queued state so a later retry pass
    /// picks them up again. Nothing is touched when the table does not exist.
    /// </summary>
    public void ClearMediaStates()
    {
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            if (SyncMediaTableExists())
            {
              // One command and two parameter objects are reused. Each step below sets both values
              // before executing, so the same UPDATE runs four times with different state pairs.
              var sql = "UPDATE " + TableName + " Set State = @newState WHERE State = @oldState";
              var command = GetSQLiteCommand(sql);
              var newState = new SQLiteParameter("@newState", DbType.String);
              var currentState = new SQLiteParameter("@oldState", DbType.String);
              command.Parameters.Add(newState);
              command.Parameters.Add(currentState);

              //Reset download errors
              currentState.Value = MediaStatus.DownloadError.ToString();
              newState.Value = MediaStatus.NeedsDownload.ToString();
              // The order of the four steps does not matter, because no target state
              // (NeedsDownload, NeedsUpload) is the source state of another step. For example, a
              // Downloading row ends in NeedsDownload whichever step runs first.
              command.ExecuteNonQuery();

              //Reset upload errors
              currentState.Value = MediaStatus.UploadError.ToString();
              newState.Value = MediaStatus.NeedsUpload.ToString();
              command.ExecuteNonQuery();

              //Reset uploading in progress
              currentState.Value = MediaStatus.Uploading.ToString();
              newState.Value = MediaStatus.NeedsUpload.ToString();
              command.ExecuteNonQuery();

              //Reset downloading in progress
              currentState.Value = MediaStatus.Downloading.ToString();
              newState.Value = MediaStatus.NeedsDownload.ToString();
              command.ExecuteNonQuery();
            }
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
    }

    /// <summary>
    /// Writes the mutable tracking fields of an existing row, matched by Id. Path, DownloadUrl,
    /// FtmMediaId and the endpoint are left as stored. An Id with no row updates nothing.
    /// </summary>
    public void UpdateMedia(MediaEntity mediaEntity)
    {
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            // Status is stored as the enum's name, which ParseResults turns back with Enum.Parse,
            // so states survive a round trip as long as the names are unchanged.
            var sql = "UPDATE " + TableName + " SET State = @state, Attempts = @retries, LastAttemptDate = @lastAttemptDate, UserDocStoreFileId = @userDocStoreFileId, AMTId = @AMTId WHERE Id = @id";
            var command = GetSQLiteCommand(sql);
            command.Parameters.Add(new SQLiteParameter("@state", mediaEntity.Status.ToString()));
            command.Parameters.Add(new SQLiteParameter("@retries", mediaEntity.Attempts));
            command.Parameters.Add(new SQLiteParameter("@lastAttemptDate", mediaEntity.LastAttemptDate));
            command.Parameters.Add(new SQLiteParameter("@userDocStoreFileId", mediaEntity.UserDocStoreFileId));
            command.Parameters.Add(new SQLiteParameter("@AMTId", mediaEntity.AMTId));
            command.Parameters.Add(new SQLiteParameter("@id", mediaEntity.Id));
            command.ExecuteNonQuery();
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
    }

    /// <summary>
    /// Inserts one row with zero attempts and returns a MediaEntity built from the arguments rather
    /// than re-read from the table. LastAttemptDate is left unset on the returned entity. The
    /// result is null if the callback saw no connection.
    /// </summary>
    public MediaEntity InsertMedia(string path, MediaStatus state, string downloadUrl, Guid? amtId, long? ftmMediaId, Guid? userDocStoreFileId, Endpoint endpoint)
    {
      MediaEntity result = null;
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            var sql = "INSERT INTO " + TableName + " (Path, State, AMTId, DownloadUrl, UserDocStoreFileId, FtmMediaId, EndpointType) VALUES( @path, @state, @amtId, @downloadUrl, @userDocStoreFileId, @ftmMediaId, @endpointType );";
            var command = GetSQLiteCommand(sql);
            command.Parameters.Add(new SQLiteParameter("@path", path));
            command.Parameters.Add(new SQLiteParameter("@state", state.ToString()));
            command.Parameters.Add(new SQLiteParameter("@amtId", amtId));
            command.Parameters.Add(new SQLiteParameter("@downloadUrl", downloadUrl));
            command.Parameters.Add(new SQLiteParameter("@userDocStoreFileId", userDocStoreFileId));
            command.Parameters.Add(new SQLiteParameter("@ftmMediaId", ftmMediaId));
            // The endpoint goes in as XML text. A null endpoint is stored as an empty string,
            // which GetEndpoint turns back into null.
            command.Parameters.Add(new SQLiteParameter("@endpointType", GetEndpointType(endpoint)));
            command.ExecuteNonQuery();

            // The new row's Id is taken as the largest Id in the table after the insert. This
            // relies on the inserted row receiving the highest key.
            var id = (Int64)GetSQLiteCommand("SELECT MAX(Id) FROM Sync_Media;").ExecuteScalar();

            result = new MediaEntity
              {
                Id = id,
                AMTId = amtId,
                Attempts = 0,
                DownloadUrl = downloadUrl,
                FtmMediaId = ftmMediaId,
                Path = path,
                Status = state,
                UserDocStoreFileId = userDocStoreFileId,
                Endpoint = endpoint
              };
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return result;
    }

    /// <summary>
    /// Inserts every entity as NeedsDownload inside one transaction and returns matching
    /// MediaEntity objects in input order. An empty input commits an empty transaction and returns
    /// an empty list.
    /// </summary>
    public List<MediaEntity> BulkInsertMediaToDownload(IList<LiteDownloadEntity> liteDownloadEntities)
    {
      var results = new List<MediaEntity>();
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            // If any insert throws, Commit is never reached. Disposing the uncommitted transaction
            // rolls back the rows inserted so far, and the caller gets the wrapped exception with
            // no partial batch.
            using (var transaction = conn.BeginTransaction())
            {
              var sql = "INSERT INTO " + TableName + " (Path, State, AMTId, DownloadUrl, FtmMediaId, EndpointType) VALUES( @path, @state, @amtId, @downloadUrl, @ftmMediaId, @endpointType );";
              var command = GetSQLiteCommand(sql);
              var path = new SQLiteParameter("@path", DbType.String);
              var state = new SQLiteParameter("@state", DbType.String);
              var amtId = new SQLiteParameter("@amtId", DbType.Guid);
              var downloadUrl = new SQLiteParameter("@downloadUrl", DbType.String);
              var ftmMediaId = new SQLiteParameter("@ftmMediaId", DbType.Int64);
              var endpoint = new SQLiteParameter("@endpointType", DbType.Object);
              command.Parameters.Add(path);
              command.Parameters.Add(state);
              command.Parameters.Add(amtId);
              command.Parameters.Add(downloadUrl);
              command.Parameters.Add(ftmMediaId);
              command.Parameters.Add(endpoint);
              // The state is the same for every row, so it is set once. Only the per-item
              // parameter values change inside the loop.
              state.Value = MediaStatus.NeedsDownload.ToString();
              foreach (LiteDownloadEntity lde in liteDownloadEntities)
              {
                path.Value = lde.Path;
                downloadUrl.Value = lde.DownloadUrl;
                amtId.Value = lde.AmtId;
                ftmMediaId.Value = lde.FtmMediaId;
                endpoint.Value = GetEndpointType(lde.Endpoint);
                // UserDocStoreFileId is not in the column list, so new download rows leave it to
                // the table default. The returned entity sets it to null to match.
                command.ExecuteNonQuery();

                // This is read right after each insert so every returned entity carries its own
                // row's key. For example, inserting three items into a table whose highest Id is
                // 10 yields Ids 11, 12 and 13.
                var id = GetMaxId();

                var item = new MediaEntity
                  {
                    Id = id,
                    AMTId = lde.AmtId,
                    Attempts = 0,
                    DownloadUrl = lde.DownloadUrl,
                    FtmMediaId = lde.FtmMediaId,
                    Path = lde.Path,
                    Status = MediaStatus.NeedsDownload,
                    UserDocStoreFileId = null,
                    Endpoint = lde.Endpoint
                  };
                results.Add(item);
              }
              transaction.Commit();
            }
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return results;
    }

    /// <summary>
    /// Queues upload rows as NeedsUpload in one transaction and returns matching entities in input
    /// order. Endpoint and DownloadUrl are not stored for uploads, and the returned entities carry
    /// string.Empty as the URL and no endpoint.
    /// </summary>
    public List<MediaEntity> BulkInsertMediaToUpload(IList<LiteUploadEntity> liteUploadEntities, bool isIncrementalSync)
    {
      var results = new List<MediaEntity>();
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            using (var transaction = conn.BeginTransaction())
            {
              var sql = "INSERT INTO " + TableName + "(Path, State, AMTId, FtmMediaId) VALUES(@path, @state, @amtId, @ftmMediaId); ";
              var command = GetSQLiteCommand(sql);
              var path = new SQLiteParameter("@path", DbType.String);
              var state = new SQLiteParameter("@state", DbType.String);
              var amtId = new SQLiteParameter("@amtId", DbType.Guid);
              var ftmMediaId = new SQLiteParameter("@ftmMediaId", DbType.Int64);
              command.Parameters.Add(path);
              command.Parameters.Add(state);
              command.Parameters.Add(amtId);
              command.Parameters.Add(ftmMediaId);
              state.Value = MediaStatus.NeedsUpload.ToString();
              foreach (LiteUploadEntity lue in liteUploadEntities)
              {
                path.Value = lue.Path;
                amtId.Value = lue.AmtId;
                ftmMediaId.Value = lue.FtmMediaId;

                // Any existing rows for the same FtmMediaId are deleted before the insert, so
                // re-queuing an item replaces its old record instead of duplicating it. With a
                // null FtmMediaId, SQL's "= NULL" matches no rows, so nothing is deleted.
                Delete(lue.FtmMediaId);
                command.ExecuteNonQuery();

                // This must run after ExecuteNonQuery, because the preceding Delete can only
                // remove rows and never supplies the new key.
                var id = GetMaxId();
                var item = new MediaEntity { Id = id, AMTId = lue.AmtId, Attempts = 0, DownloadUrl = string.Empty, FtmMediaId = lue.FtmMediaId, Path = lue.Path, Status = MediaStatus.NeedsUpload, UserDocStoreFileId = null };
                results.Add(item);
              }
              transaction.Commit();
            }
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return results;
    }

    /// <summary>
    /// Deletes each given row whose AMTId matches an artifact in the project and marks the rest
    /// UploadError, all in one transaction. It does nothing when the project is missing or has
    /// neither artifacts nor artifact errors.
    /// </summary>
    public void BulkRemoveMedia(IList<MediaEntity> toRemove, FtmSyncProject ftmProject)
    {
      try
      {
        // if any of the artifacts or statistics is not here in the project then there is a problem
        if (ftmProject == null || ftmProject.Project == null)
          return;
        // When the project has only artifact errors and no artifacts, hasArtifacts is false. Every
        // row in toRemove then falls into the error branch and is marked UploadError rather than
        // deleted.
        var hasArtifacts = ftmProject.Project.Artifacts != null && ftmProject.Project.Artifacts.Count > 0;
        var hasErrors = ftmProject.Project.Statistics != null && ftmProject.Project.Statistics.ArtifactErrors != null && ftmProject.Project.Statistics.ArtifactErrors.Count > 0;

        if (!hasArtifacts && !hasErrors)
          return;

        // The error ids are collected first and applied after the delete loop, so a second command
        // can be prepared once for all of them.
        var errors = new List<long>();

        ExecuteCommandSync(conn =>
        {
          if (conn == null)
            return;

          using (var transaction = conn.BeginTransaction())
          {
            var sql = "DELETE FROM " + TableName + " WHERE Id = @id;";
            var command = GetSQLiteCommand(sql);
            var id = new SQLiteParameter("@id", DbType.Int64);
            command.Parameters.Add(id);
            foreach (MediaEntity mediaEntity in toRemove)
              if (hasArtifacts && ftmProject.Project.Artifacts.FirstOrDefault(a => a.AmtId == mediaEntity.AMTId.ToString()) != null) // artifact exists
              {
                id.Value = mediaEntity.Id;
                command.ExecuteNonQuery();
              }
              else if (!errors.Contains(mediaEntity.Id))
                errors.Add(mediaEntity.Id);

            if (errors.Count > 0)
            {
              // The state name is concatenated from the enum rather than bound, yielding the same
              // text that UpdateMedia and ClearMediaStates use for this state.
              sql = "UPDATE " + TableName + " set State = '" + MediaStatus.UploadError + "' where Id = @id;";
              id = new SQLiteParameter("@id", DbType.Int64);
              command = GetSQLiteCommand(sql);
              command.Parameters.Add(id);
              foreach (var errorId in errors)
              {
                id.Value = errorId;
                command.ExecuteNonQuery();
              }
            }

            // The deletes and the error marks commit together. A failure in either loop rolls back
            // both when the transaction is disposed.
            transaction.Commit();
          }
        });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException(string.Empty, exc);
      }
    }

    /// <summary>
    /// Sets the AmtId on every row with the given FtmMediaId. Both arguments must have values:
    /// reading .Value on a null nullable throws InvalidOperationException, which the catch rethrows
    /// wrapped.
    /// </summary>
    public void UpdateArtifact(long? ftmID, Guid? amtID)
    {
      try
      {
        ExecuteCommandSync(conn =>
        {
          if (conn == null)
            return;
          var sql = "UPDATE " + TableName + " SET AmtId = @amtID WHERE FtmMediaId = @ftmId";
          var command = GetSQLiteCommand(sql);
          command.Parameters.Add(new SQLiteParameter("@amtID", amtID.Value.ToString()));
          command.Parameters.Add(new SQLiteParameter("@ftmId", ftmID.Value.ToString()));
          command.ExecuteNonQuery();
        });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
    }

    /// <summary>
    /// Removes all rows for one FtmMediaId for BulkInsertMediaToUpload. It has no catch of its own,
    /// so errors reach the caller's wrapper and its transaction.
    /// </summary>
    private void Delete(long? ftmMediaId)
    {
      ExecuteCommandSync(conn =>
        {
          if (conn == null)
            return;
          var sql = "delete from " + TableName + " where FtmMediaId = @ftmMediaId;";
          var command = GetSQLiteCommand(sql);
          var id = new SQLiteParameter("@ftmMediaId", DbType.Int64);
          command.Parameters.Add(id);
          id.Value = ftmMediaId;
          command.ExecuteNonQuery();
        });
    }

    /// <summary>
    /// Returns the largest Id, or 0 when the callback gets no connection. Callers use it only right
    /// after an insert, so the table has a row. On an empty table MAX yields NULL and the Int64
    /// cast would throw.
    /// </summary>
    private long GetMaxId()
    {
      long res = 0;
      ExecuteCommandSync(conn =>
        {
          if (conn == null)
            return;
          var sql = "SELECT MAX(Id)FROM " + TableName + "; ";
          var command = GetSQLiteCommand(sql);
          res = (Int64)command.ExecuteScalar();
        });
      return res;
    }

    #region "Internals"

    /// <summary>
    /// Checks sqlite_master for a table with this provider's name. The list and lookup readers call
    /// this first so an absent table gives an empty result instead of an SQL error.
    /// </summary>
    private bool SyncMediaTableExists()
    {
      bool syncMediaExists = false;
      try
      {
        ExecuteCommandSync(conn =>
          {
            if (conn == null)
              return;
            var sql = "SELECT name FROM sqlite_master WHERE type='table' AND name='" + TableName + "'";
            using (var reader = GetSQLiteCommand(sql).ExecuteReader())
              syncMediaExists = reader.HasRows;
          });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return syncMediaExists;
    }

    /// <summary>
    /// Materializes every remaining row into a MediaEntity. An empty reader gives an empty list.
    /// </summary>
    private List<MediaEntity> ParseResults(SQLiteDataReader reader)
    {
      var results = new List<MediaEntity>();
      if (reader.HasRows)
        while (reader.Read())
        {
          // Columns are read by position, so the table's column order must be Id, Path, State,
          // Attempts, AMTId, LastAttemptDate, DownloadUrl, UserDocStoreFileId, FtmMediaId,
          // EndpointType, since the callers select with SELECT *.
          var item = new MediaEntity
            {
              Id = reader.GetInt64(0),
              Path = reader.IsDBNull(1) ? null : reader.GetString(1),
              Status = reader.IsDBNull(2) ? MediaStatus.Undefined : (MediaStatus)Enum.Parse(typeof(MediaStatus), reader.GetString(2)),
              Attempts = reader.GetInt32(3),
              AMTId = reader.IsDBNull(4) ? (Guid?)null : reader.GetGuid(4),
              LastAttemptDate = reader.IsDBNull(5) ? (DateTime?)null : reader.GetDateTime(5),
              DownloadUrl = reader.IsDBNull(6) ? string.Empty : reader.GetString(6),
              UserDocStoreFileId = reader.IsDBNull(7) ? (Guid?)null : reader.GetGuid(7),
              FtmMediaId = reader.IsDBNull(8) ? (long?)null : reader.GetInt64(8),
              Endpoint = reader.IsDBNull(9) ? null : GetEndpoint(reader.GetValue(9).ToString())
            };
          results.Add(item);
        }
      return results;
    }

    /// <summary>
    /// Rebuilds an Endpoint from the XML written by GetEndpointType. Null or empty text, including
    /// the empty string stored for a missing endpoint, yields null.
    /// </summary>
    private Endpoint GetEndpoint(string endpointTypeXml)
    {
      if (string.IsNullOrEmpty(endpointTypeXml))
        return null;

      var serializer = new XmlSerializer(typeof(EndpointType));
      var stringReader = new StringReader(endpointTypeXml);
      var endpointType = (EndpointType)serializer.Deserialize(stringReader);
      if (endpointType == null)
        return null;

      // The serialized Method enum is turned back into its name so the Endpoint gets the same
      // method text it was saved with.
      var endpoint = new Endpoint(endpointType.Location, endpointType.Method.ToString(), endpointType.ContentType, endpointType.Data, endpointType.Expiration);
      return endpoint;
    }

    /// <summary>
    /// Serializes the endpoint's fields as an EndpointType XML document for the EndpointType
    /// column, or returns an empty string for a null endpoint.
    /// </summary>
    private string GetEndpointType(Endpoint endpoint)
    {
      if (endpoint == null)
        return string.Empty;

      // Enum.Parse is case-sensitive here, so endpoint.Method must exactly match an
      // EndpointTypeMethod member name. Otherwise it throws and the insert that called this is
      // rethrown as DataIsNotAvailableException.
      var endpointType = new EndpointType { ContentType = endpoint.ContentType, Data = endpoint.Data, Expiration = endpoint.Expiration, Location = endpoint.Location, Method = (EndpointTypeMethod)Enum.Parse(typeof(EndpointTypeMethod), endpoint.Method) };
      var serializer = new XmlSerializer(typeof(EndpointType));
      var stringWriter = new StringWriter();
      serializer.Serialize(stringWriter, endpointType);
      return stringWriter.ToString();
    }
    #endregion

    /// <summary>
    /// Returns the first row carrying this FtmMediaId, or null when there is no match, no table or
    /// no connection. BulkInsertMediaToUpload's delete-before-insert keeps upload-queued items to a
    /// single row per id.
    /// </summary>
    public MediaEntity GetMediaByFtmId(long ftmMediaId)
    {
      MediaEntity result = null;
      try
      {
        if (SyncMediaTableExists())
          ExecuteCommandSync(conn =>
            {
              if (conn == null)
                return;
              var command = GetSQLiteCommand("SELECT * FROM " + TableName + " WHERE FtmMediaId = ?;");
              command.Parameters.Add(new SQLiteParameter { Value = ftmMediaId });
              using (var reader = command.ExecuteReader())
              {
                var mediaList = ParseResults(reader);
                if (mediaList.Count > 0)
                  result = mediaList[0];
              }
            });
      }
      catch (Exception exc)
      {
        throw new DataIsNotAvailableException("", exc);
      }
      return result;
    }
    }
}
