-- The shop's tables (model: Models/Database1Entities2.ssdl).
CREATE TABLE IF NOT EXISTS "Users" ("Id" serial PRIMARY KEY, "UserName" text, "Password" text, "Email" text);
CREATE TABLE IF NOT EXISTS "Admins" ("Id" serial PRIMARY KEY, "UserName" text, "Password" text);
CREATE TABLE IF NOT EXISTS "Clothes" ("Id" serial PRIMARY KEY, "Name" text, "Details" text, "Price" double precision, "src" text, "Quantiy" double precision);
CREATE TABLE IF NOT EXISTS "Laptops" ("Id" serial PRIMARY KEY, "Name" text, "Details" text, "Price" double precision, "src" text, "Quantity" double precision);
CREATE TABLE IF NOT EXISTS "Mobiles" ("Id" serial PRIMARY KEY, "Name" text, "Details" text, "Price" double precision, "imagesrc" text, "Quantiy" double precision);
CREATE TABLE IF NOT EXISTS "Shoes" ("Id" serial PRIMARY KEY, "Name" text, "Details" text, "Price" double precision, "src" text, "Quantity" double precision);
CREATE TABLE IF NOT EXISTS "Carts" ("Id" serial PRIMARY KEY, "UserName" text, "ProductName" text, "Price" double precision, "Quantity" double precision);
