/*
 * Azure table row keyed by tree id as partition and client machine as row, holding an FTM file
 * path and its last edit time.
 */
using System;
using Microsoft.WindowsAzure.Storage.Table;

namespace WebServiceProxies.SyncService
{
  public class TreeEditStateAzureEntity : TableEntity
  {
    public TreeEditStateAzureEntity(long treeId, string clientMachine)
    {
      this.PartitionKey = treeId.ToString();
      this.RowKey = clientMachine;
    }

    public TreeEditStateAzureEntity()
    {
    }

    public string FtmFilePath { get; set; }

    public DateTime LastFtmEdit { get; set; }
  }
}
