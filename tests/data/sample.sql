-- Sample soil database (made-up data) for the engine tests and the README example.
-- tests/run turns it into bin/data/sample.mdb, a SQLite file that the Jet stand-in (stubs/OleDb) opens.
-- Declared types matter: flags INTEGER, measures DOUBLE, keys of one relation the same type.

create table sacatalog (sacatalogkey integer primary key, areasymbol text, areaname text, saversion integer, saverest datetime);
insert into sacatalog values (1, 'AA001', 'Alpha County, Testland', 3, '2021-09-10 00:00:00');
insert into sacatalog values (2, 'BB002', 'Beta County, Testland', 5, '2022-02-01 00:00:00');

create table legend (lkey integer primary key, areasymbol text, areaname text);
insert into legend values (1, 'AA001', 'Alpha County, Testland');
insert into legend values (2, 'BB002', 'Beta County, Testland');

create table mapunit (mukey integer primary key, lkey integer, musym text, muname text, farmlndcl text);
insert into mapunit values (101, 1, 'AbA', 'Alder loam, 0 to 2 percent slopes', 'All areas are prime farmland');
insert into mapunit values (102, 1, 'BcB', 'Birch-Cedar complex, 2 to 6 percent slopes', 'Farmland of statewide importance');
insert into mapunit values (103, 1, 'W', 'Water', 'Not prime farmland');
insert into mapunit values (201, 2, 'AdB', 'Alder-Dogwood complex, 1 to 4 percent slopes', 'All areas are prime farmland');
insert into mapunit values (202, 2, 'DoC', 'Dogwood silt loam, 4 to 10 percent slopes', 'Prime farmland if drained');

create table [SYSTEM - Mapunit Sort Specifications] (lkey integer, mukey integer, museq integer);
insert into [SYSTEM - Mapunit Sort Specifications] values (1, 101, 1);
insert into [SYSTEM - Mapunit Sort Specifications] values (1, 102, 2);
insert into [SYSTEM - Mapunit Sort Specifications] values (1, 103, 3);
insert into [SYSTEM - Mapunit Sort Specifications] values (2, 201, 1);
insert into [SYSTEM - Mapunit Sort Specifications] values (2, 202, 2);

create table component (cokey integer primary key, mukey integer, compname text, comppct_r integer, majcompflag text, localphase text, slope_r double, drainagecl text, hydricrating text);
insert into component values (1011, 101, 'Alder', 85, 'Yes', null, 1.0, 'Well drained', 'No');
insert into component values (1012, 101, 'Birch', 10, 'No', null, 3.0, 'Moderately well drained', 'Yes');
insert into component values (1013, 101, 'Wetspot', 5, 'No', 'ponded', 1.0, 'Very poorly drained', 'Yes');
insert into component values (1021, 102, 'Birch', 50, 'Yes', null, 4.0, 'Moderately well drained', 'No');
insert into component values (1022, 102, 'Cedar', 40, 'Yes', 'stony', 5.0, 'Well drained', 'No');
insert into component values (1023, 102, 'Rock outcrop', 10, 'No', null, null, null, 'No');
insert into component values (1031, 103, 'Water', 100, 'Yes', null, null, null, null);
insert into component values (2011, 201, 'Alder', 45, 'Yes', null, 1.0, 'Well drained', 'No');
insert into component values (2012, 201, 'Dogwood', 45, 'Yes', null, 3.0, 'Moderately well drained', 'No');
insert into component values (2013, 201, 'Elm', 10, 'No', null, 2.0, 'Poorly drained', 'Yes');
insert into component values (2021, 202, 'Dogwood', 70, 'Yes', null, 8.0, 'Well drained', 'No');
insert into component values (2022, 202, 'Alder', 30, 'No', null, 2.0, 'Well drained', 'No');

create table chorizon (chkey integer primary key, cokey integer, hzname text, hzdept_r integer, hzdepb_r integer, claytotal_r double);
insert into chorizon values (10111, 1011, 'A', 0, 20, 10.0);
insert into chorizon values (10112, 1011, 'Bt', 20, 60, 30.0);
insert into chorizon values (10113, 1011, 'C', 60, 150, 20.0);
insert into chorizon values (10121, 1012, 'Ap', 0, 25, 20.0);
insert into chorizon values (10122, 1012, 'Bw', 25, 80, 25.0);
insert into chorizon values (10131, 1013, 'Oa', 0, 30, null);
insert into chorizon values (10211, 1021, 'Ap', 0, 25, 20.0);
insert into chorizon values (10212, 1021, 'Bw', 25, 80, 25.0);
insert into chorizon values (10221, 1022, 'A', 0, 10, 15.0);
insert into chorizon values (10222, 1022, 'Bt', 10, 100, 40.0);
insert into chorizon values (20111, 2011, 'A', 0, 20, 10.0);
insert into chorizon values (20112, 2011, 'Bt', 20, 60, 30.0);
insert into chorizon values (20113, 2011, 'C', 60, 150, 20.0);
insert into chorizon values (20121, 2012, 'A', 0, 15, 18.0);
insert into chorizon values (20122, 2012, 'Bt', 15, 90, 35.0);
insert into chorizon values (20131, 2013, 'A', 0, 30, 12.0);
insert into chorizon values (20132, 2013, 'C', 30, 200, 8.0);
insert into chorizon values (20211, 2021, 'A', 0, 15, 18.0);
insert into chorizon values (20212, 2021, 'Bt', 15, 90, 35.0);
insert into chorizon values (20221, 2022, 'A', 0, 20, 10.0);
insert into chorizon values (20222, 2022, 'Bt', 20, 60, 30.0);

create table comonth (comonthkey integer primary key, cokey integer, month text, monthseq integer, flodfreqcl text);
insert into comonth values (101101, 1011, 'January', 1, 'None');
insert into comonth values (101102, 1011, 'February', 2, 'None');
insert into comonth values (101103, 1011, 'March', 3, 'None');
insert into comonth values (101104, 1011, 'April', 4, 'Rare');
insert into comonth values (101105, 1011, 'May', 5, 'None');
insert into comonth values (101106, 1011, 'June', 6, 'None');
insert into comonth values (101107, 1011, 'July', 7, 'None');
insert into comonth values (101108, 1011, 'August', 8, 'None');
insert into comonth values (101109, 1011, 'September', 9, 'None');
insert into comonth values (101110, 1011, 'October', 10, 'None');
insert into comonth values (101111, 1011, 'November', 11, 'None');
insert into comonth values (101112, 1011, 'December', 12, 'None');
insert into comonth values (101201, 1012, 'January', 1, 'None');
insert into comonth values (101202, 1012, 'February', 2, 'None');
insert into comonth values (101203, 1012, 'March', 3, 'None');
insert into comonth values (101204, 1012, 'April', 4, 'None');
insert into comonth values (101205, 1012, 'May', 5, 'None');
insert into comonth values (101206, 1012, 'June', 6, 'None');
insert into comonth values (101207, 1012, 'July', 7, 'None');
insert into comonth values (101208, 1012, 'August', 8, 'None');
insert into comonth values (101209, 1012, 'September', 9, 'None');
insert into comonth values (101210, 1012, 'October', 10, 'None');
insert into comonth values (101211, 1012, 'November', 11, 'None');
insert into comonth values (101212, 1012, 'December', 12, 'None');
insert into comonth values (101301, 1013, 'January', 1, 'Occasional');
insert into comonth values (101302, 1013, 'February', 2, 'Occasional');
insert into comonth values (101303, 1013, 'March', 3, 'Frequent');
insert into comonth values (101304, 1013, 'April', 4, 'Frequent');
insert into comonth values (101305, 1013, 'May', 5, 'Frequent');
insert into comonth values (101306, 1013, 'June', 6, 'Occasional');
insert into comonth values (101307, 1013, 'July', 7, 'Rare');
insert into comonth values (101308, 1013, 'August', 8, 'Rare');
insert into comonth values (101309, 1013, 'September', 9, 'Rare');
insert into comonth values (101310, 1013, 'October', 10, 'Rare');
insert into comonth values (101311, 1013, 'November', 11, 'Occasional');
insert into comonth values (101312, 1013, 'December', 12, 'Occasional');

create table cointerp (cointerpkey integer primary key, cokey integer, mrulekey integer, mrulename text, seqnum integer, ruledepth integer, interphr double, interphrc text);
insert into cointerp values (1, 1011, 500, 'ENG - Dwellings With Basements', 0, 0, 0.5, 'Somewhat limited');
insert into cointerp values (2, 1011, 500, 'ENG - Dwellings With Basements', 1, 1, 0.5, 'Shrink-swell');
insert into cointerp values (3, 1012, 500, 'ENG - Dwellings With Basements', 0, 0, 1.0, 'Very limited');
insert into cointerp values (4, 1012, 500, 'ENG - Dwellings With Basements', 1, 1, 1.0, 'Depth to saturated zone');
insert into cointerp values (5, 1012, 500, 'ENG - Dwellings With Basements', 2, 1, 0.3, 'Shrink-swell');
insert into cointerp values (6, 1013, 500, 'ENG - Dwellings With Basements', 0, 0, 1.0, 'Very limited');
insert into cointerp values (7, 1013, 500, 'ENG - Dwellings With Basements', 1, 1, 1.0, 'Ponding');
insert into cointerp values (8, 1013, 500, 'ENG - Dwellings With Basements', 2, 1, 1.0, 'Depth to saturated zone');
insert into cointerp values (9, 1021, 500, 'ENG - Dwellings With Basements', 0, 0, 1.0, 'Very limited');
insert into cointerp values (10, 1021, 500, 'ENG - Dwellings With Basements', 1, 1, 1.0, 'Depth to saturated zone');
insert into cointerp values (11, 1022, 500, 'ENG - Dwellings With Basements', 0, 0, 0.0, 'Not limited');
insert into cointerp values (12, 1023, 500, 'ENG - Dwellings With Basements', 0, 0, null, 'Not rated');
insert into cointerp values (13, 1031, 500, 'ENG - Dwellings With Basements', 0, 0, null, 'Not rated');
insert into cointerp values (14, 2011, 500, 'ENG - Dwellings With Basements', 0, 0, 0.5, 'Somewhat limited');
insert into cointerp values (15, 2011, 500, 'ENG - Dwellings With Basements', 1, 1, 0.5, 'Shrink-swell');
insert into cointerp values (16, 2012, 500, 'ENG - Dwellings With Basements', 0, 0, 0.8, 'Somewhat limited');
insert into cointerp values (17, 2012, 500, 'ENG - Dwellings With Basements', 1, 1, 0.8, 'Depth to saturated zone');
insert into cointerp values (18, 2013, 500, 'ENG - Dwellings With Basements', 0, 0, 1.0, 'Very limited');
insert into cointerp values (19, 2013, 500, 'ENG - Dwellings With Basements', 1, 1, 1.0, 'Flooding');
insert into cointerp values (20, 2021, 500, 'ENG - Dwellings With Basements', 0, 0, 0.8, 'Somewhat limited');
insert into cointerp values (21, 2021, 500, 'ENG - Dwellings With Basements', 1, 1, 0.8, 'Depth to saturated zone');
insert into cointerp values (22, 2022, 500, 'ENG - Dwellings With Basements', 0, 0, 0.5, 'Somewhat limited');
insert into cointerp values (23, 2022, 500, 'ENG - Dwellings With Basements', 1, 1, 0.5, 'Shrink-swell');
insert into cointerp values (24, 1011, 600, 'ENG - Local Roads and Streets', 0, 0, 1.0, 'Very limited');

create table cocropyld (cocropyldkey integer primary key, cokey integer, cropname text, yldunits text, nonirryield_r double);
insert into cocropyld values (1, 1011, 'Corn', 'Bu', 150.0);
insert into cocropyld values (2, 1011, 'Soybeans', 'Bu', 45.0);
insert into cocropyld values (3, 1012, 'Corn', 'Bu', 120.0);
insert into cocropyld values (4, 1021, 'Corn', 'Bu', 110.0);
insert into cocropyld values (5, 1022, 'Corn', 'Bu', 90.0);
insert into cocropyld values (6, 1022, 'Soybeans', 'Bu', 35.0);
insert into cocropyld values (7, 2011, 'Corn', 'Bu', 140.0);
insert into cocropyld values (8, 2012, 'Corn', 'Bu', 100.0);
insert into cocropyld values (9, 2021, 'Corn', 'Bu', 100.0);
insert into cocropyld values (10, 2021, 'Grass hay', 'Tons', 4.0);

create table cotext (cotextkey integer primary key, cokey integer, comptextkind text, textcat text, textsubcat text, text text);
insert into cotext values (1, 1011, 'Nontechnical description', 'GENSOIL', null, 'The Alder soils are very deep and well drained. They formed in loess on uplands.');
insert into cotext values (2, 1021, 'Nontechnical description', 'GENSOIL', null, 'The Birch soils are deep and moderately well drained. They formed in glacial till.');
insert into cotext values (3, 1022, 'Nontechnical description', 'GENSOIL', null, 'The Cedar soils are deep, stony and well drained. They formed in outwash.');
insert into cotext values (4, 1022, 'Miscellaneous notes', 'SOI5', null, 'Not a GENSOIL description.');
insert into cotext values (5, 2011, 'Nontechnical description', 'GENSOIL', null, 'The Alder soils are very deep and well drained. They formed in loess on uplands.');
insert into cotext values (6, 2012, 'Nontechnical description', 'GENSOIL', null, 'The Dogwood soils are very deep and moderately well drained. They formed in alluvium.');
insert into cotext values (7, 2021, 'Nontechnical description', 'GENSOIL', null, 'The Dogwood soils are very deep and well drained. They formed in alluvium.');

create table mdstatrshipdet (ltabphyname text, rtabphyname text, ltabcolphyname text, rtabcolphyname text);
insert into mdstatrshipdet values ('sacatalog', 'legend', 'areasymbol', 'areasymbol');
insert into mdstatrshipdet values ('legend', 'mapunit', 'lkey', 'lkey');
insert into mdstatrshipdet values ('mapunit', 'component', 'mukey', 'mukey');
insert into mdstatrshipdet values ('component', 'chorizon', 'cokey', 'cokey');
insert into mdstatrshipdet values ('component', 'comonth', 'cokey', 'cokey');
insert into mdstatrshipdet values ('component', 'cointerp', 'cokey', 'cokey');
insert into mdstatrshipdet values ('component', 'cocropyld', 'cokey', 'cokey');
insert into mdstatrshipdet values ('component', 'cotext', 'cokey', 'cokey');

create table mdstatdomdet (domainname text, choicesequence integer, choice text);
insert into mdstatdomdet values ('drainage_class', 1, 'Excessively drained');
insert into mdstatdomdet values ('drainage_class', 2, 'Well drained');
insert into mdstatdomdet values ('drainage_class', 3, 'Moderately well drained');
insert into mdstatdomdet values ('drainage_class', 4, 'Somewhat poorly drained');
insert into mdstatdomdet values ('drainage_class', 5, 'Poorly drained');
insert into mdstatdomdet values ('drainage_class', 6, 'Very poorly drained');
insert into mdstatdomdet values ('flooding_frequency_class', 1, 'None');
insert into mdstatdomdet values ('flooding_frequency_class', 2, 'Very rare');
insert into mdstatdomdet values ('flooding_frequency_class', 3, 'Rare');
insert into mdstatdomdet values ('flooding_frequency_class', 4, 'Occasional');
insert into mdstatdomdet values ('flooding_frequency_class', 5, 'Frequent');
insert into mdstatdomdet values ('flooding_frequency_class', 6, 'Very frequent');

create table sdvalgorithm (algorithmsequence integer primary key, algorithmname text, algorithminitials text, algorithmdescription text);
insert into sdvalgorithm values (1, 'No Aggregation Necessary', 'NAN', 'The attribute is recorded once for the map unit, so its value is the rating.');
insert into sdvalgorithm values (2, 'Dominant Condition', 'DCD', 'Components with the same value are grouped, and the value of the group with the largest total percent is the rating.');
insert into sdvalgorithm values (3, 'Dominant Component', 'DCP', 'The value of the component with the largest percent is the rating.');
insert into sdvalgorithm values (4, 'Weighted Average', 'WTA', 'The component values are averaged, weighted by component percent.');
insert into sdvalgorithm values (5, 'Minimum or Maximum', 'MOM', 'The lowest or highest component value is the rating.');
insert into sdvalgorithm values (6, 'Most Limiting', 'ML', 'The most limiting component rating is the rating.');
insert into sdvalgorithm values (7, 'Least Limiting', 'LL', 'The least limiting component rating is the rating.');
insert into sdvalgorithm values (8, 'Percent Present', 'PP', 'The summed percent of the components that have the attribute is the rating.');

create table sdvfolder (folderkey integer primary key, foldername text, folderdescription text, foldersequence integer, parentfolderkey integer);
insert into sdvfolder values (1, 'Land Classifications', 'Classes of land use suitability.', 1, null);
insert into sdvfolder values (2, 'Soil Properties and Qualities', 'Measured or estimated soil properties.', 2, null);
insert into sdvfolder values (3, 'Soil Physical Properties', 'Physical properties of the soil layers.', 1, 2);
insert into sdvfolder values (4, 'Soil Qualities and Features', 'Qualities of the whole soil.', 2, 2);
insert into sdvfolder values (5, 'Water Features', 'Flooding and ponding by month.', 3, 2);
insert into sdvfolder values (6, 'Building Site Development', 'Limitations for buildings.', 3, null);
insert into sdvfolder values (7, 'Vegetative Productivity', 'Crop yields.', 4, null);

create table sdvattribute (attributekey integer primary key, attributename text, attributetablename text, attributecolumnname text,
  attributelogicaldatatype text, attributefieldsize integer, attributeprecision integer, attributedescription text, attributeuom text,
  attributeuomabbrev text, attributetype text, nasisrulename text, ruledesign integer, notratedphrase text,
  mapunitlevelattribflag integer, complevelattribflag integer, cmonthlevelattribflag integer, horzlevelattribflag integer,
  tiebreakdomainname text, sqlwhereclause text, primaryconcolname text, pcclogicaldatatype text, primaryconstraintlabel text,
  secondaryconcolname text, scclogicaldatatype text, secondaryconstraintlabel text, dqmodeoptionflag integer, depthqualifiermode text,
  layerdepthtotop integer, layerdepthtobottom integer, layerdepthuom text, monthrangeoptionflag integer, beginningmonth text,
  endingmonth text, horzaggmeth text, interpnullsaszerooptionflag integer, interpnullsaszeroflag integer,
  nullratingreplacementvalue text, basicmodeflag integer, maplegendxml text, algorithmname text, componentpercentcutoff integer,
  readytodistribute integer, effectivelogicaldatatype text, resultcolumnname text, tiebreakruleoptionflag integer,
  tiebreaklowlabel text, tiebreakhighlabel text, tiebreakrule integer);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributedescription, attributetype, notratedphrase, mapunitlevelattribflag, complevelattribflag, cmonthlevelattribflag, horzlevelattribflag,
  dqmodeoptionflag, monthrangeoptionflag, interpnullsaszerooptionflag, interpnullsaszeroflag, basicmodeflag, algorithmname, readytodistribute,
  effectivelogicaldatatype, resultcolumnname, tiebreakruleoptionflag, tiebreakrule)
  values (1, 'Farmland Classification', 'mapunit', 'farmlndcl', 'Choice', 254, 'The map unit''s farmland class.', 'Property', 'Not rated',
  1, 0, 0, 0, 0, 0, 0, 0, 1, 'No Aggregation Necessary', 1, 'Choice', 'farmlndcl', 0, -1);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributeprecision, attributedescription, attributeuom, attributeuomabbrev, attributetype, notratedphrase, mapunitlevelattribflag,
  complevelattribflag, cmonthlevelattribflag, horzlevelattribflag, sqlwhereclause, dqmodeoptionflag, monthrangeoptionflag,
  interpnullsaszerooptionflag, interpnullsaszeroflag, basicmodeflag, algorithmname, readytodistribute, effectivelogicaldatatype,
  resultcolumnname, tiebreakruleoptionflag, tiebreakrule)
  values (2, 'Hydric Rating by Map Unit', 'component', 'hydricrating', 'Choice', 3, 0, 'Percent of the map unit in hydric components.',
  'percent', '%', 'Property', 'Not rated', 0, 1, 0, 0, 'component.hydricrating = ''Yes''', 0, 0, 0, 0, 1, 'Percent Present', 1,
  'Integer', 'hydrcrat', 0, -1);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributeprecision, attributedescription, attributeuom, attributeuomabbrev, attributetype, notratedphrase, mapunitlevelattribflag,
  complevelattribflag, cmonthlevelattribflag, horzlevelattribflag, dqmodeoptionflag, monthrangeoptionflag, interpnullsaszerooptionflag,
  interpnullsaszeroflag, basicmodeflag, algorithmname, readytodistribute, effectivelogicaldatatype, resultcolumnname, tiebreakruleoptionflag,
  tiebreakrule)
  values (3, 'Slope Gradient', 'component', 'slope_r', 'Float', 5, 1, 'Representative slope of the component.', 'percent', '%',
  'Property', 'Not rated', 0, 1, 0, 0, 0, 0, 1, 0, 1, 'Weighted Average', 1, 'Float', 'slopegradw', 1, 1);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributedescription, attributetype, notratedphrase, mapunitlevelattribflag, complevelattribflag, cmonthlevelattribflag, horzlevelattribflag,
  tiebreakdomainname, dqmodeoptionflag, monthrangeoptionflag, interpnullsaszerooptionflag, interpnullsaszeroflag, basicmodeflag,
  algorithmname, readytodistribute, effectivelogicaldatatype, resultcolumnname, tiebreakruleoptionflag, tiebreaklowlabel, tiebreakhighlabel,
  tiebreakrule)
  values (4, 'Drainage Class', 'component', 'drainagecl', 'Choice', 254, 'How fast water leaves the soil.', 'Property', 'Not rated',
  0, 1, 0, 0, 'drainage_class', 0, 0, 0, 0, 1, 'Dominant Condition', 1, 'Choice', 'drclassdcd', 1, 'Better drained', 'Worse drained', -1);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributeprecision, attributedescription, attributeuom, attributeuomabbrev, attributetype, notratedphrase, mapunitlevelattribflag,
  complevelattribflag, cmonthlevelattribflag, horzlevelattribflag, dqmodeoptionflag, depthqualifiermode, layerdepthtotop,
  layerdepthtobottom, layerdepthuom, monthrangeoptionflag, horzaggmeth, interpnullsaszerooptionflag, interpnullsaszeroflag, basicmodeflag,
  algorithmname, readytodistribute, effectivelogicaldatatype, resultcolumnname, tiebreakruleoptionflag, tiebreakrule, componentpercentcutoff)
  values (5, 'Percent Clay', 'chorizon', 'claytotal_r', 'Float', 5, 1, 'Clay content of the layers.', 'percent', '%', 'Property',
  'Not rated', 0, 1, 0, 1, 1, 'Depth Range', 0, 30, 'Centimeters', 0, 'Weighted Average', 1, 0, 1, 'Dominant Component', 1, 'Float',
  'claytotal', 1, 1, 15);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributedescription, attributetype, notratedphrase, mapunitlevelattribflag, complevelattribflag, cmonthlevelattribflag, horzlevelattribflag,
  tiebreakdomainname, dqmodeoptionflag, monthrangeoptionflag, beginningmonth, endingmonth, interpnullsaszerooptionflag,
  interpnullsaszeroflag, basicmodeflag, algorithmname, readytodistribute, effectivelogicaldatatype, resultcolumnname,
  tiebreakruleoptionflag, tiebreaklowlabel, tiebreakhighlabel, tiebreakrule)
  values (6, 'Flooding Frequency Class', 'comonth', 'flodfreqcl', 'Choice', 254, 'How often the soil floods in the months chosen.',
  'Property', 'Not rated', 0, 1, 1, 0, 'flooding_frequency_class', 0, 1, 'January', 'December', 0, 0, 1, 'Dominant Condition', 1,
  'Choice', 'flodfreqdcd', 1, 'Less frequent', 'More frequent', 1);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributedescription, attributetype, nasisrulename, ruledesign, notratedphrase, mapunitlevelattribflag, complevelattribflag,
  cmonthlevelattribflag, horzlevelattribflag, dqmodeoptionflag, monthrangeoptionflag, interpnullsaszerooptionflag, interpnullsaszeroflag,
  basicmodeflag, algorithmname, readytodistribute, effectivelogicaldatatype, resultcolumnname, tiebreakruleoptionflag, tiebreaklowlabel,
  tiebreakhighlabel, tiebreakrule)
  values (7, 'Dwellings With Basements', 'cointerp', 'interphrc', 'String', 254, 'Limitations for houses with basements.',
  'Interpretation', 'ENG - Dwellings With Basements', 1, 'Not rated', 0, 1, 0, 0, 0, 0, 0, 0, 1, 'Dominant Condition', 1, 'String',
  'dwb', 1, 'Lower', 'Higher', 1);
insert into sdvattribute (attributekey, attributename, attributetablename, attributecolumnname, attributelogicaldatatype, attributefieldsize,
  attributeprecision, attributedescription, attributeuom, attributeuomabbrev, attributetype, notratedphrase, mapunitlevelattribflag,
  complevelattribflag, cmonthlevelattribflag, horzlevelattribflag, primaryconcolname, pcclogicaldatatype, primaryconstraintlabel,
  secondaryconcolname, scclogicaldatatype, secondaryconstraintlabel, dqmodeoptionflag, monthrangeoptionflag,
  interpnullsaszerooptionflag, interpnullsaszeroflag, basicmodeflag, algorithmname, readytodistribute, effectivelogicaldatatype,
  resultcolumnname, tiebreakruleoptionflag, tiebreakrule)
  values (8, 'Nonirrigated Yields by Map Unit', 'cocropyld', 'nonirryield_r', 'Float', 6, 0, 'Yield of a crop without irrigation.',
  'units per acre', null, 'Property', 'Not rated', 0, 1, 0, 0, 'cropname', 'Choice', 'Crop', 'yldunits', 'Choice', 'Yield Units', 0, 0,
  0, 0, 0, 'Weighted Average', 1, 'Float', 'nirryield', 0, 1);

-- Map legends for the thematic maps: numbers get three classes on a red to blue ramp, the other
-- ratings one colour each from a ramp.
update sdvattribute set maplegendxml = '<Map_Legend><Legend_Symbols shapeType="polygon"/><Line width="0.4" red="0" green="0" blue="0"/><ColorRampType type="1" count="1"/><Legend_Elements classes="3"/><LowerColor red="255" green="0" blue="0" algorithm="1"/><UpperColor red="0" green="0" blue="255"/></Map_Legend>'
  where effectivelogicaldatatype in ('Float', 'Integer');
update sdvattribute set maplegendxml = '<Map_Legend><Legend_Symbols shapeType="polygon"/><Line width="0.4" red="0" green="0" blue="0"/><ColorRampType type="1" count="1"/><LowerColor red="0" green="128" blue="0" algorithm="1"/><UpperColor red="255" green="255" blue="0"/></Map_Legend>'
  where maplegendxml is null;

create table sdvfolderattribute (folderkey integer, attributekey integer);
insert into sdvfolderattribute values (1, 1);
insert into sdvfolderattribute values (1, 2);
insert into sdvfolderattribute values (3, 3);
insert into sdvfolderattribute values (3, 5);
insert into sdvfolderattribute values (4, 4);
insert into sdvfolderattribute values (5, 6);
insert into sdvfolderattribute values (6, 7);
insert into sdvfolderattribute values (7, 8);
