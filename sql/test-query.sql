-- The view of the query entity VALRELIO.Report.Test.ReportTestUserQuery over the test users.
CREATE VIEW ReportTestUserQuery AS
SELECT ID, Name, Sex, Age, Address, Title, Degree FROM ReportTestUser;
