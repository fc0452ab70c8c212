-- The table behind the d_ozpuffer DataWindow of WebAPIAmt24 (FISCHE database): Retrieve reads it,
-- Create inserts into it and the database assigns ozpID.
CREATE TABLE ozpuffer (
    ozpID int IDENTITY(1,1) PRIMARY KEY,
    ozpText nvarchar(100)
);
