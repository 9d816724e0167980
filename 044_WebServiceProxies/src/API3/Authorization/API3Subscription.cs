/*
 * Maps a SOAP envelope holding a FindSubscriptions response onto objects for XmlSerializer. The
 * path runs envelope, then Body, then FindSubscriptionsResponse, then a list of
 * SubscriptionInformation records. Each record can carry bundle SKUs, a duration and gift details.
 * Element names and namespaces must match the incoming XML exactly, or the serializer leaves the
 * matching properties at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WebServiceProxies.API3.Authorization
{
  /// <summary>
  /// The root element must be named Envelope in the SOAP 1.1 envelope namespace, or deserializing
  /// with this type fails.
  /// </summary>
  [Serializable()]
  [XmlRoot(ElementName = "Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
  public class API3Subscription
  {
    [XmlElement("Body")]
    public Body Body { get; set; }
  }

  [Serializable()]
  public class Body
  {
    /// <summary>
    /// The response element has to be in this namespace to bind. On a mismatch it is skipped and
    /// the property stays null.
    /// </summary>
    [XmlElement("FindSubscriptionsResponse", Namespace = "http://tempuri.org/")]
    public FindSubscriptionsResponse FindSubscriptionsResponse { get; set; }
  }

  [Serializable()]
  public class FindSubscriptionsResponse
  {
    /// <summary>
    /// FindSubscriptionsResult is the wrapper element. Each SubscriptionInformation child must be
    /// in the data-contract namespace given here; children in any other namespace are ignored.
    /// </summary>
    [XmlArray("FindSubscriptionsResult")]
    [XmlArrayItem("SubscriptionInformation", Namespace = "http://schemas.datacontract.org/2004/07/Fenbera.ISShared")]
    public List<SubscriptionInformation> SubscriptionInformations { get; set; }
  }

  [Serializable()]
  public class SubscriptionInformation
  {
    [XmlElement("BillingSource")]
    public string BillingSource { get; set; }

    [XmlElement("BillingType")]
    public string BillingType { get; set; }

    [XmlElement("BundleSubscriptionInfo")]
    public BundleSubscriptionInfo BundleSubscriptionInfo { get; set; }

    /// <summary>
    /// CancelDate is nullable, so a missing cancel date can be told apart from a real one. A
    /// missing non-nullable date such as EndDate simply keeps DateTime.MinValue.
    /// </summary>
    [XmlElement("CancelDate")]
    public DateTime? CancelDate { get; set; }

    /// <summary>
    /// Any element that is absent leaves its value-typed property at its default, here 0, so 0
    /// cannot be told apart from a missing value.
    /// </summary>
    [XmlElement("CancelId")]
    public int CancelId { get; set; }

    [XmlElement("CatalogName")]
    public string CatalogName { get; set; }

    [XmlElement("Currency")]
    public string Currency { get; set; }

    [XmlElement("Duration")]
    public Duration Duration { get; set; }

    [XmlElement("EndDate")]
    public DateTime EndDate { get; set; }

    [XmlElement("Flags")]
    public int Flags { get; set; }

    [XmlElement("FullChargeOnRenewal")]
    public bool FullChargeOnRenewal { get; set; }

    [XmlElement("GiftInformation")]
    public GiftInformation GiftInformation { get; set; }

    [XmlElement("GracedEndDate")]
    public DateTime GracedEndDate { get; set; }

    [XmlElement("IsExtension")]
    public bool IsExtension { get; set; }

    [XmlElement("IsInstitutional")]
    public bool IsInstitutional { get; set; }

    [XmlElement("LineItemNumber")]
    public string LineItemNumber { get; set; }

    [XmlElement("Locale")]
    public int Locale { get; set; }

    [XmlElement("MigrationType")]
    public int MigrationType { get; set; }

    /// <summary>
    /// OrderNumber and SubscriptionId are parsed as unsigned 64-bit numbers. Negative or
    /// non-numeric text makes the whole deserialization throw.
    /// </summary>
    [XmlElement("OrderNumber")]
    public ulong OrderNumber { get; set; }

    [XmlElement("OriginalOfferId")]
    public string OriginalOfferId { get; set; }

    [XmlElement("RenewalCatalogName")]
    public string RenewalCatalogName { get; set; }

    [XmlElement("RenewalOfferId")]
    public string RenewalOfferId { get; set; }

    [XmlElement("SKU")]
    public int SKU { get; set; }

    [XmlElement("ShouldBeRenewed")]
    public bool ShouldBeRenewed { get; set; }

    [XmlElement("SiteId")]
    public int SiteId { get; set; }

    [XmlElement("StartDate")]
    public DateTime StartDate { get; set; }

    [XmlElement("StatusType")]
    public string StatusType { get; set; }

    [XmlElement("StoreApiInfo")]
    public string StoreApiInfo { get; set; }

    [XmlElement("SubscriptionCategory")]
    public string SubscriptionCategory { get; set; }

    [XmlElement("SubscriptionId")]
    public ulong SubscriptionId { get; set; }

    [XmlElement("SubscriptionType")]
    public string SubscriptionType { get; set; }

    [XmlElement("Trial")]
    public string Trial { get; set; }

    [XmlElement("TrialEndDate")]
    public DateTime? TrialEndDate { get; set; }
  }

  [Serializable()]
  public class GiftInformation
  {
    [XmlElement("IsGift")]
    public bool IsGift { get; set; }

    /// <summary>
    /// PurchaserId text must be a valid Guid, or deserialization throws.
    /// </summary>
    [XmlElement("PurchaserId")]
    public Guid PurchaserId { get; set; }
  }

  [Serializable()]
  public class Duration
  {
    /// <summary>
    /// Days and Months must be in the catalog data-contract namespace. This differs from the
    /// namespace of the surrounding record.
    /// </summary>
    [XmlElement("Days", Namespace = "http://schemas.datacontract.org/2004/07/Fenbera.ISShared.Services.Catalog.DataContracts")]
    public int Days { get; set; }

    [XmlElement("Months", Namespace = "http://schemas.datacontract.org/2004/07/Fenbera.ISShared.Services.Catalog.DataContracts")]
    public int Months { get; set; }
  }

  [Serializable()]
  public class BundleSubscriptionInfo
  {
    /// <summary>
    /// The ChildSkus wrapper is in the catalog namespace, and each item in it is an SkuInfo
    /// element.
    /// </summary>
    [XmlArray("ChildSkus", Namespace = "http://schemas.datacontract.org/2004/07/Fenbera.ISShared.Services.Catalog.DataContracts")]
    [XmlArrayItem("SkuInfo")]
    public List<SkuInfo> SkuInfos { get; set; }

    [XmlElement("MasterSku", Namespace = "http://schemas.datacontract.org/2004/07/Fenbera.ISShared.Services.Catalog.DataContracts")]
    public SkuInfo MasterSku { get; set; }
  }

  [Serializable()]
  public class SkuInfo
  {
    [XmlElement("Sku")]
    public string Sku { get; set; }

    [XmlElement("SkuCategory")]
    public string SkuCategory { get; set; }

    [XmlElement("SkuType")]
    public string SkuType { get; set; }

    /// <summary>
    /// Kept as a string here, while SubscriptionInformation parses its SubscriptionId as ulong.
    /// </summary>
    [XmlElement("SubscriptionId")]
    public string SubscriptionId { get; set; }
  }

}
