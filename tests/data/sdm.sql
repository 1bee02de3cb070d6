-- Sample soil database on the SoilDataMart model (made-up data) for the SQL Server procedure
-- AggregateTableGenerator.GenerateTable. tests/run turns it into bin/data/sdm.mdf, the context
-- connection's database of the SQL Server stand-in (stubs/SqlServer); sdmmgt.sql is SDMMGT beside it.
-- Map units of CC003 in museq order: 302, 301, 303 (Water); DD004 has 401.

create table sacatalog (sacatalogkey integer primary key, areasymbol text, areaname text, saversion integer, saverest datetime);
insert into sacatalog values (3, 'CC003', 'Gamma County, Testland', 2, '2023-09-01 00:00:00');
insert into sacatalog values (4, 'DD004', 'Delta County, Testland', 1, '2023-10-01 00:00:00');

create table legend (lkey integer primary key, areasymbol text, areaname text);
insert into legend values (3, 'CC003', 'Gamma County, Testland');
insert into legend values (4, 'DD004', 'Delta County, Testland');

create table mapunit (mukey integer primary key, lkey integer, musym text, muname text, museq integer, nationalmusym text);
insert into mapunit values (301, 3, 'CaA', 'Cottonwood loam, 0 to 2 percent slopes', 2, '2x301');
insert into mapunit values (302, 3, 'AsB', 'Aspen-Ash complex, 2 to 6 percent slopes', 1, '2x302');
insert into mapunit values (303, 3, 'W', 'Water', 3, '2x303');
insert into mapunit values (401, 4, 'CaA', 'Cottonwood loam, 0 to 2 percent slopes', 1, '2x301');

create table component (cokey integer primary key, mukey integer, compname text, comppct_r integer, localphase text, drainagecl text, hydricrating text);
insert into component values (3011, 301, 'Cottonwood', 60, null, 'Well drained', 'No');
insert into component values (3012, 301, 'Willow', 30, 'ponded', 'Very poorly drained', 'Yes');
insert into component values (3013, 301, 'Aspen', 10, null, 'Moderately well drained', 'No');
insert into component values (3021, 302, 'Aspen', 45, null, 'Well drained', 'No');
insert into component values (3022, 302, 'Ash', 45, null, 'Poorly drained', 'No');
insert into component values (3023, 302, 'Elm', 10, null, 'Somewhat poorly drained', 'Yes');
insert into component values (3031, 303, 'Water', 100, null, null, null);
insert into component values (4011, 401, 'Cottonwood', 100, null, 'Well drained', 'No');

create table chorizon (chkey integer primary key, cokey integer, hzname text, hzdept_r integer, hzdepb_r integer, claytotal_r double);
insert into chorizon values (30111, 3011, 'A', 0, 20, 10.0);
insert into chorizon values (30112, 3011, 'Bt', 20, 60, 30.0);
insert into chorizon values (30121, 3012, 'Ag', 0, 40, 40.0);
insert into chorizon values (30131, 3013, 'Ap', 0, 25, 20.0);
insert into chorizon values (30132, 3013, 'Bw', 25, 80, 26.0);
insert into chorizon values (30211, 3021, 'A', 0, 15, 18.0);
insert into chorizon values (30212, 3021, 'Bt', 15, 90, 34.0);
insert into chorizon values (30221, 3022, 'A', 0, 30, 12.0);
insert into chorizon values (40111, 4011, 'A', 0, 20, 10.0);

create table comonth (comonthkey integer primary key, cokey integer, month text, monthseq integer, flodfreqcl text);
insert into comonth values (301204, 3012, 'April', 4, 'Frequent');
insert into comonth values (302204, 3022, 'April', 4, 'Occasional');

create table cointerp (cointerpkey integer primary key, cokey integer, mrulekey integer, mrulename text, seqnum integer, ruledepth integer, interphr double, interphrc text);
insert into cointerp values (1, 3011, 500, 'ENG - Dwellings With Basements', 0, 0, 0.5, 'Somewhat limited');
insert into cointerp values (2, 3011, 500, 'ENG - Dwellings With Basements', 1, 1, 0.5, 'Shrink-swell');
insert into cointerp values (3, 3012, 500, 'ENG - Dwellings With Basements', 0, 0, 1.0, 'Very limited');
insert into cointerp values (4, 3012, 500, 'ENG - Dwellings With Basements', 1, 1, 1.0, 'Ponding');
insert into cointerp values (5, 3013, 500, 'ENG - Dwellings With Basements', 0, 0, 0.0, 'Not limited');
insert into cointerp values (6, 3021, 500, 'ENG - Dwellings With Basements', 0, 0, 0.0, 'Not limited');
insert into cointerp values (7, 3022, 500, 'ENG - Dwellings With Basements', 0, 0, 1.0, 'Very limited');
insert into cointerp values (8, 3022, 500, 'ENG - Dwellings With Basements', 1, 1, 1.0, 'Depth to saturated zone');
insert into cointerp values (9, 3023, 500, 'ENG - Dwellings With Basements', 0, 0, 1.0, 'Very limited');
insert into cointerp values (10, 3023, 500, 'ENG - Dwellings With Basements', 1, 1, 1.0, 'Flooding');
insert into cointerp values (11, 3031, 500, 'ENG - Dwellings With Basements', 0, 0, null, 'Not rated');
insert into cointerp values (12, 4011, 500, 'ENG - Dwellings With Basements', 0, 0, 0.5, 'Somewhat limited');
insert into cointerp values (13, 3021, 600, 'ENG - Local Roads and Streets', 0, 0, 1.0, 'Very limited');

create table cocropyld (cocropyldkey integer primary key, cokey integer, cropname text, yldunits text, nonirryield_r double);
insert into cocropyld values (1, 3011, 'Corn', 'Bu', 160.0);
insert into cocropyld values (2, 3011, 'Soybeans', 'Bu', 50.0);
insert into cocropyld values (3, 3013, 'Corn', 'Bu', 140.0);
insert into cocropyld values (4, 3021, 'Corn', 'Bu', 120.0);
insert into cocropyld values (5, 3021, 'Corn silage', 'Tons', 20.0);

-- The relations between the tables, by table id and column sequence.
create table MetadataTable (TableID integer primary key, TablePhysicalName text);
insert into MetadataTable values (1, 'mapunit');
insert into MetadataTable values (2, 'component');
insert into MetadataTable values (3, 'chorizon');
insert into MetadataTable values (4, 'comonth');
insert into MetadataTable values (5, 'cointerp');
insert into MetadataTable values (6, 'cocropyld');

create table MetadataTableColumn (TableID integer, TableColumnSequence integer, ColumnPhysicalName text, DomainID integer);
insert into MetadataTableColumn values (1, 1, 'mukey', null);
insert into MetadataTableColumn values (2, 1, 'cokey', null);
insert into MetadataTableColumn values (2, 2, 'mukey', null);
insert into MetadataTableColumn values (2, 3, 'drainagecl', 1);
insert into MetadataTableColumn values (3, 1, 'cokey', null);
insert into MetadataTableColumn values (4, 1, 'cokey', null);
insert into MetadataTableColumn values (5, 1, 'cokey', null);
insert into MetadataTableColumn values (6, 1, 'cokey', null);

create table MetadataRelationshipDetail (LeftTableID integer, RightTableID integer, LeftTableColumnSequence integer, RightTableColumnSequence integer);
insert into MetadataRelationshipDetail values (1, 2, 1, 2);
insert into MetadataRelationshipDetail values (2, 3, 1, 1);
insert into MetadataRelationshipDetail values (2, 4, 1, 1);
insert into MetadataRelationshipDetail values (2, 5, 1, 1);
insert into MetadataRelationshipDetail values (2, 6, 1, 1);

create table MetadataDomainMaster (DomainID integer primary key, DomainName text);
insert into MetadataDomainMaster values (1, 'drainage_class');

create table MetadataDomainDetail (DomainID integer, ChoiceSequence integer, ChoiceValue integer, ChoiceLabel text);
insert into MetadataDomainDetail values (1, 1, 1, 'Excessively drained');
insert into MetadataDomainDetail values (1, 2, 2, 'Well drained');
insert into MetadataDomainDetail values (1, 3, 3, 'Moderately well drained');
insert into MetadataDomainDetail values (1, 4, 4, 'Somewhat poorly drained');
insert into MetadataDomainDetail values (1, 5, 5, 'Poorly drained');
insert into MetadataDomainDetail values (1, 6, 6, 'Very poorly drained');

-- The aggregate table that GenerateTable fills: one row per map unit, one column per aggtabcol row.
create table muaggatt (mukey integer primary key, drclassdcd text, claytotal double, dwb text, nirrcornyld double, hydricpct integer);
