-- The SDMMGT database beside bin/data/sdm.mdf (made-up rules): the attributes, and the columns of the
-- aggregate table muaggatt with the rating options of each (aggtabcol) and its constraints.

create table sdvattribute (attributekey integer primary key, attributename text, attributetablename text, attributecolumnname text,
  attributelogicaldatatype text, attributeprecision integer, attributetype text, nasisrulename text, ruledesign integer,
  complevelattribflag integer, cmonthlevelattribflag integer, horzlevelattribflag integer, tiebreakdomainname text, sqlwhereclause text,
  primaryconcolname text, pcclogicaldatatype text, secondaryconcolname text, scclogicaldatatype text, layerdepthuom text,
  horzaggmeth text, effectivelogicaldatatype text);
insert into sdvattribute values (1, 'Drainage Class', 'component', 'drainagecl', 'Choice', null, 'Property', null, null, 1, 0, 0,
  'drainage_class', null, null, null, null, null, null, null, 'Choice');
insert into sdvattribute values (2, 'Percent Clay', 'chorizon', 'claytotal_r', 'Float', 1, 'Property', null, null, 1, 0, 1,
  null, null, null, null, null, null, 'Centimeters', 'Weighted Average', 'Float');
insert into sdvattribute values (3, 'Dwellings With Basements', 'cointerp', 'interphrc', 'String', null, 'Interpretation',
  'ENG - Dwellings With Basements', 1, 1, 0, 0, null, null, null, null, null, null, null, null, 'String');
insert into sdvattribute values (4, 'Nonirrigated Yields by Map Unit', 'cocropyld', 'nonirryield_r', 'Float', 0, 'Property', null, null,
  1, 0, 0, null, null, 'cropname', 'Choice', 'yldunits', 'Choice', null, null, 'Float');
insert into sdvattribute values (5, 'Hydric Rating by Map Unit', 'component', 'hydricrating', 'Choice', 0, 'Property', null, null,
  1, 0, 0, null, 'component.hydricrating = ''Yes''', null, null, null, null, null, null, 'Integer');

create table aggtabcol (TablePhysicalName text, ColumnPhysicalName text, attributename text, algorithmname text,
  componentpercentcutoff integer, tiebreakrule integer, interpnullsaszeroflag integer, depthqualifiermode text,
  layerdepthtotop integer, layerdepthtobottom integer, beginningmonth text, endingmonth text, reportmupercent integer);
insert into aggtabcol values ('muaggatt', 'drclassdcd', 'Drainage Class', 'dominant condition', null, -1, 0, null, null, null, null, null, 0);
insert into aggtabcol values ('muaggatt', 'claytotal', 'Percent Clay', 'weighted average', null, 1, 0, 'depth range', 0, 30, null, null, 0);
insert into aggtabcol values ('muaggatt', 'dwb', 'Dwellings With Basements', 'dominant condition', null, 1, 0, null, null, null, null, null, 0);
insert into aggtabcol values ('muaggatt', 'nirrcornyld', 'Nonirrigated Yields by Map Unit', 'weighted average', null, 1, 0, null, null, null, null, null, 0);
insert into aggtabcol values ('muaggatt', 'hydricpct', 'Hydric Rating by Map Unit', 'percent present', null, 1, 0, null, null, null, null, null, 1);

create table aggtabcolconstraint (TablePhysicalName text, ColumnPhysicalName text, primaryconstraintvalue text, secondaryconstraintvalue text);
insert into aggtabcolconstraint values ('muaggatt', 'nirrcornyld', 'Corn', 'Bu');
