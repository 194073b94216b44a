CREATE TABLE IF NOT EXISTS "Products" ("ProductID" serial PRIMARY KEY, "ProductName" text);
