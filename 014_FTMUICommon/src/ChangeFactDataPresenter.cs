/*
 * Presenter for the change-fact dialog. It looks up facts and fact types through the root data
 * service and applies bulk changes to a list of facts. ChangeFacts puts preferred facts first,
 * then for each fact it sets the private flag, moves text between place and description, and
 * optionally retypes the fact. Along the way it keeps the preferred-fact links on the owning
 * person or relationship consistent. Afterwards it deletes places no longer referenced and raises
 * GlobalRefresh, using GetPlaceName and GetPlaceNameString to convert between place names and
 * text.
 */
using System.Collections.Generic;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.Services;
using FTM.Sync.Manager;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Linq;
using System.Text;
using System;

namespace FTM.UI.Common {
	public class ChangeFactDataPresenter : Presenter<IChangeFactData> {

		private IDataService _ds;
		#region Properties
		/// <summary>
		/// Resolved from the root work item's services on first use and cached in _ds after that.
		/// </summary>
		internal IDataService DataService {
			get {
				if( _ds == null ) {
					_ds = WorkItem.RootWorkItem.Services.Get<IDataService>();
				}
				return _ds;
			}
		}
		#endregion // Properties
		#region Event Firing
		/// <summary>
		/// Raised at the end of ChangeFacts, after the publish block has ended.
		/// </summary>
		[EventPublication( "GlobalRefresh" )]
		public event EventHandler<EventArgs> GlobalRefresh;
		#endregion // Event Firing
		#region Internal methods
		internal IList<IFact> GetFacts( FactTypeID id ) {
			return DataService.Facts.FindAll( id );
		}
		internal IFactType GetFactType( FactTypeID id ) {
			return DataService.FactTypes.Get( id );
		}
		/// <summary>
		/// Returns the types in the same family as ft: relationship types when ft has the
		/// RelationshipFact flag, and person types otherwise.
		/// </summary>
		internal IList<IFactType> GetFactTypes( IFactType ft ) {
			FactTypeInfo info = FactTypeInfo.PersonFact;
			if( ( ft.Info & FactTypeInfo.RelationshipFact ) == FactTypeInfo.RelationshipFact ) {
				info = FactTypeInfo.RelationshipFact;
			}
			return DataService.FactTypes.FindAll( info );
		}
		/// <summary>
		/// Returns the number of facts that had a database row; facts without a row are skipped and
		/// not counted. If the data service is not a DataManager with a NextDB, it does nothing and
		/// returns 0. The facts list is reordered in place, so the caller sees preferred facts
		/// first. Progress goes to the view through UpdatedRecordsProcessed.
		/// </summary>
		internal int ChangeFacts( List<IFact> facts, IFactType newFT, ChangeFactMoveDataAction changeData, ChangeFactPrivateAction changePrivate ) {
			int changeCount = 0;
			if( DataService != null ) {
				// The sync manager is only looked up when settings mark sync as valid; syncValid
				// later decides whether synced copies of retyped facts are deleted.
				SyncManager sync = ( Settings.Default.SyncIsValid ) ? WorkItem.Services.Get<ISyncService>() as SyncManager : null;
				bool syncValid = sync != null;
				DataManager dManager = DataService as DataManager;
				if( dManager != null && dManager.NextDB != null ) {
					using( PublishBehavior pub = new PublishBehavior( this, WorkItem ) ) {
						int linkTableId = NextDbPersonMetaData.Table.LinkTableID;
						bool first = true;
						IFactType ft = null;
						IDbFact df;
						IFact f;
						PlaceAuthority auth = new PlaceAuthority();

						int count = facts.Count;
						// Progress is reported every count/100 facts. For example, 250 facts give
						// a pageSize of 2, so updates come at 2, 4, 6 and so on. Below 100 facts,
						// pageSize is 0 and no progress is reported.
						int pageSize = count / 100;
						List<IFact> prefFacts = new List<IFact>( facts.Count );
						List<IFact> nonPrefFacts = new List<IFact>( facts.Count );
						List<IPlace> possOrphanPlaces = new List<IPlace>();
						// Splits the facts into preferred ones and the rest while keeping their
						// order within each group; a fact with no database row goes to the second
						// group. The first fact processed therefore sets ft and applies the
						// one-time type flags, and it is a preferred fact whenever any exists.
						for( int i = 0; i < count; i++ ) {
							f = facts[i];
							df = dManager.NextDB.DbFactManager.Get( (int)f.ID );
							if( df != null && df.IsPreferred ) {
								prefFacts.Add( f );
							}
							else {
								nonPrefFacts.Add( f );
							}
						}
						facts.Clear();
						facts.AddRange( prefFacts );
						facts.AddRange( nonPrefFacts );
						prefFacts = null;
						nonPrefFacts = null;

						bool setPref, changeFT;
						for( int i = 0; i < count; i++ ) {
							setPref = false;
							changeFT = false;
							f = facts[i];
							df = dManager.NextDB.DbFactManager.Get( (int)f.ID );
							if( df != null ) {
								// ft is taken from the first fact that has a database row and then
								// serves as the source type for every later fact.
								if( ft == null ) {
									ft = f.Type;
								}
								if( changePrivate == ChangeFactPrivateAction.SetNotPrivate && df.Private ) {
									df.Private = false;
								}
								else if( changePrivate == ChangeFactPrivateAction.SetPrivate && !(df.Private) ) {
									df.Private = true;
								}
								if( changeData != ChangeFactMoveDataAction.DoNothing ) {
									if( changeData == ChangeFactMoveDataAction.MovePlaceToDescription && df.Place != null && !string.IsNullOrEmpty( df.Place.Name ) ) {
										// move place to description
										if( first && ( ft.Info & FactTypeInfo.PlaceFact ) != FactTypeInfo.PlaceFact ) {
											// Only on the first fact, the source type gains
											// PlaceFact so it can hold a place.
											ft.Info |= FactTypeInfo.PlaceFact;
										}
										if( !string.IsNullOrEmpty( df.Text ) ) {
											// Keeps the existing description and appends the
											// place. For example, description "Baptized" and place
											// "Boston" give "Baptized/Boston".
											df.Text += ( "/" + this.GetPlaceNameString( f.Place.Name ) );
										}
										else {
											df.Text = this.GetPlaceNameString( f.Place.Name );
										}
										// Each removed place is listed once; after the loop it is
										// deleted if nothing still refers to it.
										if( !possOrphanPlaces.Contains( f.Place ) ) {
											possOrphanPlaces.Add( f.Place );
										}
										f.Place = null;
										setPref = true;
									}
									else if( changeData == ChangeFactMoveDataAction.MoveDescriptionToPlace && !string.IsNullOrEmpty( df.Text ) ) {
										// move description to place
										string placeName = df.Text;
										// An existing place becomes a prefix. For example, place
										// "Ohio" and description "Columbus" are parsed as
										// "Ohio/Columbus".
										if( f.Place != null && f.Place.Name != null ) {
											placeName = this.GetPlaceNameString( f.Place.Name ) + "/" + df.Text;
										}
										IPlaceName name = GetPlaceName( auth, placeName );
										// If the text does not turn into a place name, the fact
										// keeps its description and setPref stays false.
										if( name != null ) {
											// description set to place and place is valid
											if( first && ( ft.Info & FactTypeInfo.PlaceAndDescriptionFact ) != FactTypeInfo.PlaceAndDescriptionFact ) {
												ft.Info |= ( FactTypeInfo.DescriptionFact | FactTypeInfo.PlaceAndDescriptionFact );
											}
											// Reuses an existing place with this name, or creates
											// one.
											IPlace place = dManager.Places.Find( name );
											if( place == null ) {
												place = dManager.Places.Create( name );
											}
											f.Place = place;
											df.Text = string.Empty;
											setPref = true;
										}
									}
									else if( changeData == ChangeFactMoveDataAction.SwapPlaceAndDescription ) {
										// swap place and description
										string desc = df.Text;
										string placeStr = null;
										if( df.Place != null && !string.IsNullOrEmpty( df.Place.Name ) ) {
											placeStr = this.GetPlaceNameString( f.Place.Name );
											if( !possOrphanPlaces.Contains( f.Place ) ) {
												possOrphanPlaces.Add( f.Place );
											}
										}
										// If the place text already equals the description, a swap
										// would change nothing and is skipped. This includes the
										// case where both are null.
										if( placeStr != desc ) {
											if( first ) {
												ft.Info |= ( FactTypeInfo.PlaceFact | FactTypeInfo.DescriptionFact | FactTypeInfo.PlaceAndDescriptionFact );
											}
											if( !string.IsNullOrEmpty( desc ) ) {
												IPlaceName name = GetPlaceName( auth, desc );
												if( name != null ) {
													IPlace place = dManager.Places.Find( name );
													if( place == null ) {
														place = dManager.Places.Create( name );
													}
													f.Place = place;
												}
												else {
													// A description that does not parse as a place is
													// written back unchanged and the fact keeps its
													// place, so neither side moves.
													placeStr = desc;
												}
											}
											else {
												f.Place = null;
											}
											df.Text = ( placeStr == null ) ? string.Empty : placeStr;
											setPref = true;
										}
									}
									df.Save();
								}
								if( newFT != null ) {
									changeFT = true;
									if( first ) {
										// Only on the first fact, the target type inherits the
										// source's flags. PlaceFact is checked first, and only if
										// it does not apply is DescriptionFact considered,
										// together with PlaceAndDescriptionFact.
										if( ( ft.Info & FactTypeInfo.PlaceFact ) == FactTypeInfo.PlaceFact && ( newFT.Info & FactTypeInfo.PlaceFact ) != FactTypeInfo.PlaceFact ) {
											newFT.Info |= FactTypeInfo.PlaceFact;
										}
										else if( ( ft.Info & FactTypeInfo.DescriptionFact ) == FactTypeInfo.DescriptionFact && ( newFT.Info & FactTypeInfo.DescriptionFact ) != FactTypeInfo.DescriptionFact ) {
											newFT.Info |= ( FactTypeInfo.DescriptionFact | FactTypeInfo.PlaceAndDescriptionFact );
										}
									}
								}
								df.Save();
								// Preferred-fact links are repaired only when the fact was retyped
								// or had its place or description moved.
								if( changeFT || setPref ) {
									IDbPerson dp = null;
									IDbRelationship dr = null;
									IDbPerson per1 = null;
									IDbPerson per2 = null;
									// A fact belongs to a person when its table id is the person
									// link table, and to a relationship otherwise. Each
									// relationship partner is kept only if this relationship is
									// that partner's preferred one.
									if( df.TableId == linkTableId ) {
										dp = dManager.NextDB.DbPersonManager.Get( df.LinkId );
									}
									else {
										dr = dManager.NextDB.DbRelationshipManager.Get( df.LinkId );
										if( dr != null ) {
											if( dr.Person1ID > 0 ) {
												per1 = dManager.NextDB.DbPersonManager.Get( dr.Person1ID );
												if( per1 != null && per1.PreferredRelationshipId != dr.ID ) {
													per1 = null;
												}
											}
											if( dr.Person2ID > 0 ) {
												per2 = dManager.NextDB.DbPersonManager.Get( dr.Person2ID );
												if( per2 != null && per2.PreferredRelationshipId != dr.ID ) {
													per2 = null;
												}
											}
										}
									}
									// Without a type change, a preferred fact is set as preferred
									// on its owner again. This covers birth and death facts of a
									// person, and marriage facts on each partner still kept.
									if( !changeFT ) {
										if( df.IsPreferred ) {
											if( dp != null && ( ft.ID == FactTypeID.Birth || ft.ID == FactTypeID.Death ) ) {
												dp.SetFactPreferred( df );
											}
											else if( ft.ID == FactTypeID.Marriage ) {
												if( per1 != null ) {
													per1.SetFactPreferred( df );
												}
												if( per2 != null ) {
													per2.SetFactPreferred( df );
												}
											}
										}
									}
									else {
										IList<IDbFact> facts1 = null;
										IList<IDbFact> facts2 = null;
										if( dp != null ) {
											facts1 = dp.GetFacts( ft.ID );
											facts2 = dp.GetFacts( newFT.ID );
										}
										else if( dr != null ) {
											facts1 = dr.GetFacts( ft.ID );
											facts2 = dr.GetFacts( newFT.ID );
										}
										// prevPref is the first other fact of the old type,
										// whether preferred or not. If df was preferred, prevPref
										// takes over as the preferred fact of the old type.
										IDbFact prevPref = null;
										if( facts1 != null && facts1.Count > 0 ) {
											foreach( IDbFact fact in facts1 ) {
												if( fact.ID != df.ID ) {
													prevPref = fact;
													break;
												}
											}
										}
										// If no other fact of the old type remains, the owner's
										// preferred entry for that type is cleared instead; for
										// relationships this is done only for marriage.
										if( prevPref != null ) {
											if( df.IsPreferred ) {
												prevPref.IsPreferred = true;
												prevPref.Save();
											}
											if( dp != null && df.IsPreferred ) {
												dp.SetFactPreferred( prevPref );
											}
											else if( df.IsPreferred ) {
												if( per1 != null ) {
													per1.SetFactPreferred( prevPref );
												}
												if( per2 != null ) {
													per2.SetFactPreferred( prevPref );
												}
											}
										}
										else if( dp != null ) {
											dp.ClearFactPreferred( ft.ID );
										}
										else if( ft.ID == FactTypeID.Marriage ) {
											if( per1 != null ) {
												per1.ClearFactPreferred( ft.ID );
											}
											if( per2 != null ) {
												per2.ClearFactPreferred( ft.ID );
											}
										}
										IDbFact newFact = null;
										IDbFact newFactPref = null;
										// newFact becomes the first other fact already of the new
										// type, and newFactPref the first preferred one among
										// them; the loop stops once both are found.
										if( facts2 != null && facts2.Count > 0 ) {
											foreach( IDbFact fact in facts2 ) {
												if( newFact == null && fact.ID != df.ID ) {
													newFact = fact;
												}
												if( fact.ID != df.ID && fact.IsPreferred ) {
													newFactPref = fact;
												}
												if( newFact != null && newFactPref != null ) {
													break;
												}
											}
										}
										// change fact type
										df.FactTypeId = (int)newFT.ID;
										df.Save();
										// find and use existing pref, if any
										if( newFactPref != null ) {
											// A preferred fact that already exists in the new type
											// is set preferred again for the owner and becomes
											// newFact.
											if( df.IsPreferred ) {
												if( dp != null ) {
													dManager.NextDB.DbFactManager.SetFactPreferred( dp, newFactPref );
												}
												else {
													dManager.NextDB.DbFactManager.SetFactPreferred( dr, newFactPref );
												}
											}
											newFact = newFactPref;
										}
										// If no other fact has the new type, df itself becomes the
										// preferred fact of that type.
										if( newFact == null ) {
											newFact = df;
										}
										if( !newFact.IsPreferred ) {
											if( dp != null ) {
												dManager.NextDB.DbFactManager.SetFactPreferred( dp, newFact );
											}
											else {
												dManager.NextDB.DbFactManager.SetFactPreferred( dr, newFact );
											}
										}
										if( dp != null ) {
											dp.SetFactPreferred( newFact );
										}
										else {
											if( per1 != null ) {
												per1.SetFactPreferred( newFact );
											}
											if( per2 != null ) {
												per2.SetFactPreferred( newFact );
											}
										}
										// remove synced fact, if synced
										if( syncValid ) {
											// Deletes every synced copy of the retyped fact by its
											// sync id; any exception is swallowed so the bulk
											// change goes on.
											try {
												List<string> ids = sync.GetFactAmtIdByFtmFactId( df.ID );
												if( ids != null && ids.Count > 0 ) {
													foreach( string s in ids ) {
														sync.DeleteFact( s, df.LinkId, true );
													}
												}
											}
											catch { }
										}
									}
								}
								// Counts only facts that had a database row; first is cleared
								// after the first such fact.
								changeCount++;
								first = false;
								if( pageSize > 0 && changeCount % pageSize == 0 ) {
									base.View.UpdatedRecordsProcessed( changeCount, facts.Count );
								}
							}
						}
						// Each collected place is fetched again by id and deleted only when its
						// reference count is zero.
						if( possOrphanPlaces != null && possOrphanPlaces.Count > 0 ) {
							foreach( IPlace plce in possOrphanPlaces ) {
								IPlace place = dManager.Places.Get( plce.ID );
								if( dManager.Places.GetReferenceCount( place ) == 0 ) {
									dManager.Places.Delete( place );
								}
							}
						}
					}
					if( GlobalRefresh != null ) {
						GlobalRefresh( this, new EventArgs() );
					}
				}
			}
			return changeCount;
		}
		#endregion // Internal methods
		#region Private methods
		/// <summary>
		/// Turns text into a place name. With UsePlaceAuthority on, the authority's match is used
		/// only if its parts, joined as Geo4, Geo3, Geo2, Geo1, Country, equal the text exactly.
		/// Otherwise, and whenever the setting is off, the text is decoded directly. A null result
		/// makes callers leave the fact unchanged.
		/// </summary>
		private IPlaceName GetPlaceName( PlaceAuthority auth, string text ) {
			IPlaceName name = null;
			if( Settings.Default.UsePlaceAuthority ) {

				IPlaceName placeName = auth.FindMatch( text ).Name;
				if( placeName != null ) {
					string authorityStr = "";
					StringBuilder sb = new StringBuilder();
					if (!string.IsNullOrEmpty(placeName.Geo4))
					{
						sb.Append(placeName.Geo4);
					}
					if (!string.IsNullOrEmpty(placeName.Geo3))
					{
						// A ", " separator is added only after existing text that does not already
						// end in a space. For example, Geo2 "Cook County" and Country "USA" give
						// "Cook County, USA".
						if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
						{
							sb.Append(", ");
						}
						sb.Append(placeName.Geo3);
					}
					if (!string.IsNullOrEmpty(placeName.Geo2))
					{
						if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
						{
							sb.Append(", ");
						}
						sb.Append(placeName.Geo2);
					}
					if (!string.IsNullOrEmpty(placeName.Geo1))
					{
						if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
						{
							sb.Append(", ");
						}
						sb.Append(placeName.Geo1);
					}
					if (!string.IsNullOrEmpty(placeName.Country))
					{
						if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
						{
							sb.Append(", ");
						}
						sb.Append(placeName.Country);
					}
					authorityStr = sb.ToString();
					if (text.Equals(authorityStr))
					{
						name = placeName;
					}
					else
					{
						name = PlaceNameExtensions.DecodePlaceName(text);
					}
				}
				else
				{
					name = PlaceNameExtensions.DecodePlaceName(text);
				}
			}
			else {
				name = PlaceNameExtensions.DecodePlaceName( text );
			}
			return name;
		}

		/// <summary>
		/// Returns the name's ToString form, or its Text when that form is empty; a null name or a
		/// null ToString gives an empty string.
		/// </summary>
		private string GetPlaceNameString( IPlaceName name ) {
			if( name != null ) {
				if( name.ToString() == null ) {
					return string.Empty;
				}
				return ( name.ToString().Length > 0 ? name.ToString() : name.Text );
			}
			return string.Empty;
		}
		#endregion // Private methods
	}
}
