/*
 * Provides typed reads and writes against a SQLite order database for items, suppliers, surface
 * types, PDF files, orders and order entries. Most writes bind model fields to parameterised
 * "insert or replace" statements, storing timestamps in the sortable "s" format so later queries
 * can order them as text. The filtered item queries share one builder,
 * CreateQueryFromItemProperties, which returns a join/where fragment and pushes its bound values
 * into the queryArguments buffer. GetQueryResult and GetQueryCount then drain that buffer into the
 * command. Building a fragment and running its query must therefore happen as one pair, in that
 * order, with no other fragment built in between.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Model;
using SQLite;

namespace Galritro.App.Shared.DataAccess
{
    public class OrderDataContext : BaseDataContext
    {
        /// <summary>
        /// Holds the values for the "?" placeholders added by CreateQueryFromItemProperties, in
        /// placeholder order. TakeQueryArguments empties it, so values never carry over to the next
        /// query.
        /// </summary>
        private List<object> queryArguments = new List<object>();

        protected OrderDataContext()
        {
        }

        /// <summary>
        /// Opens the database at the order database path taken from the configuration, through the
        /// path constructor and its check.
        /// </summary>
        public OrderDataContext(BaseAppConfiguration configuration) : this(configuration.OrderDatabasePath)
        {
        }

        /// <summary>
        /// Rejects a null or empty path before opening its own OrderDatabase on that file.
        /// </summary>
        public OrderDataContext(string databasePath)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("databasePath", databasePath);
            Database = new OrderDatabase(databasePath);
        }

        /// <summary>
        /// Reuses the other context's Database instead of opening a new one, and marks it as shared
        /// by setting IsDatabaseShared.
        /// </summary>
        public OrderDataContext(OrderDataContext dataManager)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("dataManager", dataManager);

            Database = dataManager.Database;
            IsDatabaseShared = true;
        }

        /// <summary>
        /// Each of these table properties returns Database.Table&lt;T&gt;(), a sqlite-net query
        /// that runs when enumerated, so each enumeration reads the current rows.
        /// </summary>
        public IEnumerable<BaseUnit> BaseUnits
        {
            get
            {
                return Database.Table<BaseUnit>();
            }
        }

        public IEnumerable<Item> Items
        {
            get
            {
                return Database.Table<Item>();
            }
        }

        public IEnumerable<Order> Orders
        {
            get
            {
                return Database.Table<Order>();
            }
        }

        public IEnumerable<OrderEntry> OrderEntries
        {
            get
            {
                return Database.Table<OrderEntry>();
            }
        }

        public IEnumerable<Supplier> Suppliers
        {
            get
            {
                return Database.Table<Supplier>();
            }
        }

        public IEnumerable<ItemSurfaceType> ItemSurfaceTypes
        {
            get
            {
                return Database.Table<ItemSurfaceType>();
            }
        }

        public IEnumerable<SurfaceType> SurfaceTypes
        {
            get
            {
                return Database.Table<SurfaceType>();
            }
        }

        public IEnumerable<PdfFile> PdfFiles
        {
            get
            {
                return Database.Table<PdfFile>();
            }
        }

        /// <summary>
        /// Starts a transaction on the shared connection, so inserts made afterwards are grouped
        /// until CloseConnectionForBulkInsert commits them. The two calls are meant to be used as a
        /// pair.
        /// </summary>
        public void OpenConnectionForBulkInsert()
        {
            this.Database.BeginTransaction();
        }

        public void CloseConnectionForBulkInsert()
        {
            this.Database.Commit();
        }

        /// <summary>
        /// The three plain insert methods return true only when exactly one row was reported
        /// inserted.
        /// </summary>
        public bool InsertNewItem(Item item)
        {
            var addCount = Database.Insert(item, typeof(Item));
            return addCount == 1;
        }

        public bool InsertNewOrderEntry(OrderEntry orderEntry)
        {
            var addCount = Database.Insert(orderEntry, typeof(OrderEntry));
            return addCount == 1;
        }

        public bool InsertNewOrder(Order order)
        {
            var addCount = Database.Insert(order, typeof(Order));
            return addCount == 1;
        }

        /// <summary>
        /// Item, name, base unit, volume and paint must all be present. Paint is lowercased only
        /// for the check, so a null Paint fails but its original casing is stored.
        /// </summary>
        public bool InsertOrUpdateItem(Item item)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("id", item.Id.ToString());
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("name", item.Name);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("baseUnitId", item.BaseUnitId);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("volume", item.Volume);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("paint", item.Paint?.ToLower());

            // Package is derived from the volume and the matching base unit's name: Volume "5"
            // with base unit "L" gives "5 L".
            BaseUnit baseUnit = this.BaseUnits.FirstOrDefault(n => n.Id == item.BaseUnitId);

            var package = string.Format("{0} {1}", item.Volume, baseUnit.Name);
            // The "s" format (yyyy-MM-ddTHH:mm:ss) sorts correctly as text, which the ORDER BY in
            // LastUpdatedTimestamp and LastSynchronizedTimestamp depends on. SyncTimestamp is set
            // to the local time of this write.
            var timestampAsString = item.Timestamp.ToString("s");

            string sql = "insert or replace into Item (Id, itemId, Name, SupplierId, Manufacturer, BaseUnitId, ItemGroup, Volume, Paint, Location, Timestamp, SyncTimestamp, Package) values (?,?,?,?,?,?,?,?,?,?,?,?,?)";            
            object[] par = { item.Id, item.ItemId, item.Name, item.SupplierId, item.Manufacturer, item.BaseUnitId, item.ItemGroup, item.Volume, item.Paint, item.Location, timestampAsString, DateTime.Now.ToString("s"), package };
            // Values are bound positionally, so the parameter array must stay in the same order as
            // the column list.
            SQLiteCommand command = Database.CreateCommand(sql, par);
            int output = command.ExecuteNonQuery();

            return output == 1;
        }

        public bool InsertOrUpdatePdf(PdfFile pdf)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("id", pdf.Id.ToString());
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("name", pdf.Name);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("itemId", pdf.ItemId);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("url", pdf.Url);

            // Name is cleaned on the passed object itself before storing, so the caller sees the
            // changed name too.
            pdf.Name = ReplaceAllSpecialCharacters(pdf.Name);

            string sql = "insert or replace into PdfFile (Id,  ItemId, Name, Url) values (?,?,?,?)";
            object[] par = { pdf.Id, pdf.ItemId, pdf.Name, pdf.Url };
            SQLiteCommand command = Database.CreateCommand(sql, par);
            int output = command.ExecuteNonQuery();

            return output == 1;
        }

        /// <summary>
        /// The Timestamp check only guards the text form of the value. Both timestamps are stored
        /// in "s" format, like those on Item.
        /// </summary>
        public bool InsertOrUpdateItemSurfaceType(ItemSurfaceType itemSurfaceType)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("id", itemSurfaceType.Id.ToString());
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("itemId", itemSurfaceType.ItemId);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("surfaceTypeId", itemSurfaceType.SurfaceTypeId);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("timestamp", itemSurfaceType.Timestamp.ToString());

            string sql = "insert or replace into ItemSurfaceType (Id,  ItemId, SurfaceTypeId, Timestamp, SyncTimestamp) values (?,?,?,?,?)";
            object[] par = { itemSurfaceType.Id, itemSurfaceType.ItemId, itemSurfaceType.SurfaceTypeId, itemSurfaceType.Timestamp.ToString("s"), DateTime.Now.ToString("s") };
            SQLiteCommand command = Database.CreateCommand(sql, par);
            int output = command.ExecuteNonQuery();

            return output == 1;
        }

        public bool InsertOrUpdateSupplier(Supplier supplier)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("id", supplier.Id.ToString());
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("name", supplier.Name);

            supplier.Id = supplier.Id == null ? "NULL" : supplier.Id;

            string sql = "insert or replace into Supplier (Id,  Name, Timestamp, SyncTimestamp) values (?,?,?,?)";
            object[] par = { supplier.Id, supplier.Name, supplier.Timestamp.ToString("s"), DateTime.Now.ToString("s") };
            SQLiteCommand command = Database.CreateCommand(sql, par);
            int output = command.ExecuteNonQuery();

            return output == 1;
        }

        public bool InsertOrUpdateOrderEntry(OrderEntry orderEntry)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("id", orderEntry.Id.ToString());

            // Null fields stay null, so they are bound as SQL NULL. Other values are stored as
            // their string form. Item must not be null, because its Id is always read.
            string orderId = orderEntry.OrderId == null ? null : string.Format("{0}", orderEntry.OrderId);
            string itemId = string.Format("{0}", orderEntry.Item.Id);
            string itemAmount = orderEntry.ItemAmount == null ? null : string.Format("{0}", orderEntry.ItemAmount);
            string specification = orderEntry.Specification == null ? null : string.Format("{0}", orderEntry.Specification);

            string sql = "insert or replace into OrderEntry (Id, OrderId, ItemId, ItemAmount, Specification) values (?,?,?,?,?)";
            object[] par = { orderEntry.Id, orderId, itemId, itemAmount, specification };
            SQLiteCommand command = Database.CreateCommand(sql, par);
            int output = command.ExecuteNonQuery();

            return output == 1;
        }

        public bool InsertOrUpdateOrder(Order order)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("id", order.Id.ToString());

            string receivingLocation = order.DeliveryLocation == null ? "NULL" : string.Format("{0}", order.DeliveryLocation);
            string receiver = order.Receiver == null ? "NULL" : string.Format("{0}", order.Receiver);
            string registrationId = order.RegistrationId == null ? "NULL" : string.Format("{0}", order.RegistrationId);
            string licensePlateId = order.LicensePlateId == null ? "NULL" : string.Format("{0}", order.LicensePlateId);

            string sql = "insert or replace into Order (Id, DeliveryLocation, Receiver, TimestampLastChanged, RegistrationId, LicensePlateId ) values (?,?,?,?,?,?)";
            object[] par = { order.Id.ToString(), receivingLocation, receiver, order.TimestampLastChanged.ToString("s"), registrationId, licensePlateId };

            // The result comes from sqlite-net's InsertOrReplace on the mapped Order object, and
            // is true when one row is reported.
            int output = Database.InsertOrReplace(order);

            return output == 1;
        }

        /// <summary>
        /// Returns the newer SyncTimestamp of the latest Item row and the latest Supplier row. A
        /// table with no rows counts as DateTime.MinValue, so two empty tables give MinValue.
        /// </summary>
        public DateTime LastSynchronizedTimestamp()
        {
            string sqlItem = "select * FROM Item ORDER BY SyncTimestamp DESC LIMIT 1";
            string sqlSupplier = "select * FROM Supplier ORDER BY SyncTimestamp DESC LIMIT 1";

            SQLiteCommand commandItem = Database.CreateCommand(sqlItem);
            SQLiteCommand commandSupplier = Database.CreateCommand(sqlSupplier);
            Item item = commandItem.ExecuteQuery<Item>().FirstOrDefault();
            Supplier supplier = commandSupplier.ExecuteQuery<Supplier>().FirstOrDefault();

            var itemTimestamp = DateTime.MinValue;
            if(item != null){
                itemTimestamp = item.SyncTimestamp;
            }

            DateTime supplierTimestamp = DateTime.MinValue;
            if(supplier != null){
                supplierTimestamp = supplier.SyncTimestamp;
            }

            return itemTimestamp>supplierTimestamp?itemTimestamp:supplierTimestamp;
        }

        /// <summary>
        /// Same pattern as LastSynchronizedTimestamp, but uses the Timestamp column of Item and
        /// ItemSurfaceType.
        /// </summary>
        public DateTime LastUpdatedTimestamp()
        {
            string sqlItem = "select * FROM Item ORDER BY Timestamp DESC LIMIT 1";
            string sqlItemSurfaceType = "select * FROM ItemSurfaceType ORDER BY Timestamp DESC LIMIT 1";

            SQLiteCommand commandItem = Database.CreateCommand(sqlItem);
            SQLiteCommand commandItemSurfaceType = Database.CreateCommand(sqlItemSurfaceType);
            Item item = commandItem.ExecuteQuery<Item>().FirstOrDefault();
            ItemSurfaceType itemSurfaceType = commandItemSurfaceType.ExecuteQuery<ItemSurfaceType>().FirstOrDefault();

            var itemTimestamp = DateTime.MinValue;
            if(item != null){
                itemTimestamp = item.Timestamp;
            }

            DateTime itemSurfaceTypeTimestamp = DateTime.MinValue;
            if(itemSurfaceType != null){
                itemSurfaceTypeTimestamp = itemSurfaceType.Timestamp;
            }

            return itemTimestamp>itemSurfaceTypeTimestamp?itemTimestamp:itemSurfaceTypeTimestamp;
        }

        /// <summary>
        /// The left join keeps items that have no surface type. Distinct collapses rows repeated by
        /// the joins. Filter values are consumed from queryArguments by GetQueryResult.
        /// </summary>
        public IEnumerable<Item> GetItemsByFilter(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sqlItem = "select distinct item.id, item.itemid, item.name, item.supplierid, item.manufacturer, item.baseunitid, item.volume, item.paint, item.location, item.timestamp, item.package, itemsurfacetype.timestamp from item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid " + CreateQueryFromItemProperties(itemProperties, hasProductInformation) + " order by item.name";
            return GetQueryResult<Item>(sqlItem);
        }

        public IEnumerable<T> GetAll<T>() where T : new()
        {
            return Database.Table<T>();
        }

        public T GetItemById<T>(string id) where T : new()
        {
            return default(T);
        }

        /// <summary>
        /// Looks up by the Id column and returns null when no row matches.
        /// </summary>
        public Item GetItemById(string id)
        {
            string sql = "select * from item where Id = ?";

            SQLiteCommand command = Database.CreateCommand(sql, id);
            Item item = command.ExecuteQuery<Item>().FirstOrDefault();
            
            return item;
        }

        /// <summary>
        /// Matches on the ItemId column rather than Id and returns only the first match, or null.
        /// GetItemsByExternalId below returns all matches.
        /// </summary>
        public Item GetItemByExternalId(string itemId)
        {
            string sql = "select * from item where ItemId = ?";

            SQLiteCommand command = Database.CreateCommand(sql, itemId);
            Item item = command.ExecuteQuery<Item>().FirstOrDefault();

            return item;
        }

        public IEnumerable<Item> GetItemsByExternalId(string itemId)
        {
            string sql = "select * from item where ItemId = ?";

            SQLiteCommand command = Database.CreateCommand(sql, itemId);
            IEnumerable<Item> items = command.ExecuteQuery<Item>();

            return items;
        }

        /// <summary>
        /// A null ItemGroup is matched as an empty string. Because "= NULL" never matches in SQL,
        /// rows whose itemgroup is NULL are not found.
        /// </summary>
        public bool CheckIfItemAlreadyExistsByItemIdPackageAndItemGroup(Item item)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("item.ItemId", item.ItemId);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("item.Volume", item.Volume);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("item.BaseUnitId", item.BaseUnitId);

            string sql = "select * from item where ItemId = ? and volume = ? and baseunitid = ? and itemgroup = ?";
            object[] par = { item.ItemId, item.Volume, item.BaseUnitId, item.ItemGroup ?? string.Empty };

            SQLiteCommand command = Database.CreateCommand(sql, par);
            IEnumerable<Item> items = command.ExecuteQuery<Item>();

            return items.Any();
        }


        public Order GetOrderByTimeRegistrationId(Guid timeRegistrationId)
        {
            // Order is quoted because ORDER is an SQL keyword. The Guid is written in its default
            // hyphenated form, so a stored RegistrationId only matches if it uses the same text
            // form.
            string sql = string.Format("select * from 'Order' where RegistrationId = '{0}'", timeRegistrationId.ToString());

            SQLiteCommand command = Database.CreateCommand(sql);
            IEnumerable<Order> orders = command.ExecuteQuery<Order>();

            return orders.FirstOrDefault();
        }

        /// <summary>
        /// Joins through itemsurfacetype and returns only the first matching surface type, or null.
        /// </summary>
        public SurfaceType GetSurfaceTypeByItemId(string itemId)
        {
            string sql = "select surfacetype.id, surfacetype.name from surfacetype, itemsurfacetype where itemsurfacetype.surfacetypeid = surfacetype.id and itemid = ?";

            SQLiteCommand command = Database.CreateCommand(sql, itemId);
            SurfaceType surfaceType = command.ExecuteQuery<SurfaceType>().FirstOrDefault();

            return surfaceType;
        }


        public List<ItemSurfaceType> GetItemSurfaceTypesByItemId(string itemId)
        {
            string sql = "select * from itemsurfacetype where itemid = ?";

            SQLiteCommand command = Database.CreateCommand(sql, itemId);

            List<ItemSurfaceType> itemSurfaceTypes = new List<ItemSurfaceType>();
            itemSurfaceTypes = command.ExecuteQuery<ItemSurfaceType>();

            return itemSurfaceTypes;
        }

        /// <summary>
        /// Matches pdffile.itemid against the item's Id, not its ItemId. Rows with the same Name
        /// and Url are collapsed, keeping the first: three rows, two of them sharing Name and Url,
        /// give two files.
        /// </summary>
        public List<PdfFile> GetPdfFilesByItem(Item item)
        {
            List<PdfFile> pdfs = new List<PdfFile>();

            string sqlPdf = "select * from pdffile where itemid = ?";
            SQLiteCommand commandPdf = Database.CreateCommand(sqlPdf, item.Id);
            pdfs = commandPdf.ExecuteQuery<PdfFile>();

            return pdfs.GroupBy(p => new { p.Name, p.Url }, (k, ps) => ps.First()).ToList();
        }


        /// <summary>
        /// The type must already have a mapping in Database.TableMappings. If a parent type and
        /// identifier are given, the query filters on the first foreign-key column pointing at that
        /// parent type. Otherwise, or when no such column exists, every row of the table is
        /// returned.
        /// </summary>
        public IEnumerable<object> GetMappedObjectsByMappedParent(Type mappedType, Type mappedParentType, object parentIdentifier)
        {
            var tableMapping = Database.TableMappings.FirstOrDefault(mapping => {
                return mapping.MappedType == mappedType;
            });

            string sql = string.Format("select * from {0}", tableMapping.TableName);
            object[] par = new object[0];
            if (mappedParentType != null && parentIdentifier != null)
            {
                var column = tableMapping.Columns.FirstOrDefault(mappedColumn =>
                {
                    return mappedColumn.IsFK && mappedColumn.ForeignType == mappedParentType;
                });

                if (column != null)
                {
                    sql += string.Format(" where {0} = ?", column.Name);
                    // The identifier is bound as its string form, whatever its original type.
                    par = new object[] { parentIdentifier.ToString() };
                }
            }

            var command = Database.CreateCommand(sql, par);
            
            return command.ExecuteQuery(tableMapping, mappedType);
        }

        /// <summary>
        /// Uses the same mapping and column lookup as GetMappedObjectsByMappedParent. Without a
        /// parent filter, or without a matching foreign-key column, the statement deletes every row
        /// of the table.
        /// </summary>
        public void DeleteMappedObjectsByMappedParent(Type mappedType, Type mappedParentType, object parentIdentifier)
        {
            var tableMapping = Database.TableMappings.FirstOrDefault(mapping => {
                return mapping.MappedType == mappedType;
            });

            string sql = string.Format("delete from {0}", tableMapping.TableName);
            object[] par = new object[0];
            if (mappedParentType != null && parentIdentifier != null)
            {
                var column = tableMapping.Columns.FirstOrDefault(mappedColumn =>
                {
                    return mappedColumn.IsFK && mappedColumn.ForeignType == mappedParentType;
                });

                if (column != null)
                {
                    sql += string.Format(" where {0} = ?", column.Name);
                    par = new object[] { parentIdentifier.ToString() };
                }
            }

            var command = Database.CreateCommand(sql, par);

            command.ExecuteQuery(tableMapping, mappedType);
        }

        /// <summary>
        /// Counts rows of the same filtered query GetItemsByFilter runs. With hasProductInformation
        /// it counts distinct itemid values, because the PdfFile inner join can repeat an item once
        /// per PDF.
        /// </summary>
        public int GetItemCount(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            var itemCountProperty = hasProductInformation ? "distinct itemid" : "*";
            var sql = "select count(" + itemCountProperty + ") from (select distinct item.id, item.itemid, item.name, item.supplierid, item.manufacturer, item.baseunitid, item.volume, item.paint, item.location, item.timestamp, item.package, itemsurfacetype.timestamp from item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid " + CreateQueryFromItemProperties(itemProperties, hasProductInformation) + ")";

            return GetQueryCount(sql);
        }

        public IEnumerable<Supplier> GetFilteredSuppliers(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            // No space is needed before the fragment, because CreateQueryFromItemProperties starts
            // every piece with one.
            string sql = "select * from Supplier where Id IN (select SupplierId from item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid" + CreateQueryFromItemProperties(itemProperties, hasProductInformation) + ")";

            return GetQueryResult<Supplier>(sql);
        }

        /// <summary>
        /// The Filtered lookups each return the distinct values of one column, or the rows of a
        /// related table, limited to items that pass the same filters.
        /// </summary>
        public IEnumerable<Location> GetFilteredLocation(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sql = "select distinct location from Item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid" + CreateQueryFromItemProperties(itemProperties, hasProductInformation);

            return GetQueryResult<Location>(sql);
        }

        public IEnumerable<SurfaceType> GetFilteredSurfaceTypes(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sql = "select * from SurfaceType where Id IN (select itemsurfacetype.SurfaceTypeId from item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid" + CreateQueryFromItemProperties(itemProperties, hasProductInformation) + ")";

            return GetQueryResult<SurfaceType>(sql);
        }

        public IEnumerable<Package> GetFilteredPackages(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sql = "select distinct Package from Item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid" + CreateQueryFromItemProperties(itemProperties, hasProductInformation);

            return GetQueryResult<Package>(sql);
        }

        public IEnumerable<ItemGroup> GetFilteredItemGroups(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sql = "select distinct ItemGroup from Item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid" + CreateQueryFromItemProperties(itemProperties, hasProductInformation);

            return GetQueryResult<ItemGroup>(sql);
        }

        public IEnumerable<Manufacturer> GetFilteredManufacturers(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sql = "select distinct manufacturer from Item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid" + CreateQueryFromItemProperties(itemProperties, hasProductInformation);

            return GetQueryResult<Manufacturer>(sql);
        }

        public IEnumerable<Paint> GetFilteredPaintNonPaints(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sql = "select distinct Paint from Item left join itemsurfacetype on item.itemid = itemsurfacetype.itemid " + CreateQueryFromItemProperties(itemProperties, hasProductInformation);

            return GetQueryResult<Paint>(sql);
        }

        /// <summary>
        /// Builds the clause in two parts. hasProductInformation adds an inner join to PdfFile,
        /// which keeps only items with at least one PDF. Each property with both a column name and
        /// a value adds one condition: the first opens with "where", later ones with "and".
        /// Properties missing either part are skipped. Each condition queues its bound value in
        /// queryArguments in the same order as its placeholder.
        /// </summary>
        private string CreateQueryFromItemProperties(List<IItemProperty> itemProperties, bool hasProductInformation)
        {
            string sql = string.Empty;
            int queryStringWhereCount = 0;

            if(hasProductInformation){
                sql+=" inner join PdfFile on PdfFile.ItemId = Item.Id";
            }
            
            if (itemProperties.Count > 0)
            {

                for (int i = 0; i < itemProperties.Count; i++)
                {
                    IItemProperty itemProperty = itemProperties[i];

                    if (!string.IsNullOrEmpty(itemProperty.ColumnName) && !string.IsNullOrEmpty(itemProperty.ColumnValue))
                    {
                        sql += queryStringWhereCount > 0 ? " and" : " where";

                        // Location "binnen" or "buiten", in any case, also matches rows whose
                        // lowercased Location is "beide", so Location "Buiten" binds "buiten"
                        // against IN ('beide', ?).
                        if ((itemProperty.ColumnName == "Location") && (itemProperty.ColumnValue.ToLower() == "binnen" || itemProperty.ColumnValue.ToLower() == "buiten"))
                        {
                            sql += " LOWER(Location) IN ('beide',?)";
                            this.queryArguments.Add(itemProperty.ColumnValue.ToLower());
                        }
                        else if(itemProperty.ColumnName == "Name"){
                            sql += String.Format(" item.{0} LIKE ?", itemProperty.ColumnName);
                            this.queryArguments.Add("%" + itemProperty.ColumnValue + "%");
                        }else{
                            // Any other column is compared for exact equality, by name as given
                            // and unqualified.
                            sql += String.Format(" {0} = ?", itemProperty.ColumnName);
                            this.queryArguments.Add(itemProperty.ColumnValue);
                        }

                        queryStringWhereCount++;
                    }
                }
                
            }

            return sql;
        }

        /// <summary>
        /// Drains the buffered arguments before running, so a query whose fragment was never built
        /// gets none.
        /// </summary>
        private List<TType> GetQueryResult<TType>(string query)
        {
            object[] par = TakeQueryArguments();
            SQLiteCommand command = Database.CreateCommand(query, par);
            return command.ExecuteQuery<TType>();
        }

        private int GetQueryCount(string query)
        {
            object[] par = TakeQueryArguments();
            SQLiteCommand command = Database.CreateCommand(query, par);
            return command.ExecuteScalar<int>();
        }

        /// <summary>
        /// Copies and then clears the buffer, so the next fragment starts with an empty list.
        /// </summary>
        private object[] TakeQueryArguments(){
            var arguments = this.queryArguments.ToArray();
            this.queryArguments.Clear();

            return arguments;
        }

        public bool InsertMappedObject<TMappedType>(TMappedType mappedTypeInstance)
        {
            var addCount = Database.Insert(mappedTypeInstance, typeof(TMappedType));
            return addCount == 1;
        }

        /// <summary>
        /// True only when the inserted count equals the number of instances, which enumerates the
        /// input a second time.
        /// </summary>
        public bool InsertMappedObjects<TMappedType>(IEnumerable<TMappedType> mappedTypeInstances)
        {
            var addCount = Database.InsertAll(mappedTypeInstances, typeof(TMappedType));
            return addCount == mappedTypeInstances.Count<TMappedType>();
        }

        /// <summary>
        /// Throws for a null instance. Returns true only when exactly one row was deleted.
        /// </summary>
        public bool DeleteMappedObject<TMappedType>(TMappedType mappedTypeInstance)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstance", mappedTypeInstance);

            var deleteResult = Database.Delete(mappedTypeInstance);
            return deleteResult == 1;
        }

        public void DeleteAll<TMappedType>()
        {
            Database.DeleteAll<TMappedType>();
        }

        /// <summary>
        /// Replaces each run of characters outside 0-9, a-z and A-Z with a single space, so "Manual
        /// (v2).pdf" becomes "Manual v2 pdf".
        /// </summary>
        private string ReplaceAllSpecialCharacters(string content)
        {
            return Regex.Replace(content, @"[^0-9a-zA-Z]+", " ");
        }
    }
}
