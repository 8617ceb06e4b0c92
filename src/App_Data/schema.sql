-- The five tables that Application.Dal.DataModel.ApplicationEntities maps.
CREATE TABLE "ReceiptDebitDetails" (
    "ID" serial PRIMARY KEY,
    "DebitByAccountId" text,
    "ReceiptDate" text,
    "DebitAmount" numeric
);

CREATE TABLE "PaymentCreditDetails" (
    "ID" serial PRIMARY KEY,
    "CreditToAccountId" text,
    "PaymentDate" text,
    "CreditAmount" numeric
);

CREATE TABLE "SubHeadMasters" (
    "ID" serial PRIMARY KEY,
    "SubHeadCode" text
);

CREATE TABLE "ContraEntryCreditDetails" (
    "ID" serial PRIMARY KEY,
    "CreditToAccountId" text,
    "ContraEntryDate" timestamp,
    "CreditAmount" numeric
);

CREATE TABLE "ContraEntryDebitDetails" (
    "ID" serial PRIMARY KEY,
    "DebitByAccountId" text,
    "ContraEntryDate" timestamp,
    "DebitAmount" numeric
);
