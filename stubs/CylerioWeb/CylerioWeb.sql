-- Schema of the local database that stands in for the maker's online database (DBAccess stand-in).
CREATE TABLE IF NOT EXISTS Orders (OrderID INTEGER PRIMARY KEY, SerialNo TEXT, Quantity INTEGER);
CREATE TABLE IF NOT EXISTS Activation (OrderID INTEGER, SystemID TEXT);
CREATE TABLE IF NOT EXISTS [UPDATE] (ProductID INTEGER, Version TEXT, Type TEXT, URL TEXT);
CREATE TABLE IF NOT EXISTS ProductNews (Namespace TEXT, ArticleDate TEXT, Headline TEXT, Link TEXT);
