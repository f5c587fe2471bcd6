-- Sample data offered at the first analyst sign-in (UtlImpSampleData.aspx): one open request of the
-- seeded end user, so the request list has something to show. Batches are separated by GO lines.
INSERT INTO [request] (sys_eusername, sys_requestdate, sys_requeststatus, sys_requestpriority, sys_problemsummary, sys_problemdesc, sys_siteid, sys_requestclass_id)
SELECT TOP 1 'enduser', GETDATE(), (SELECT TOP 1 sys_status_ID FROM [status] WHERE sys_suspend = 0), (SELECT TOP 1 sys_priority_id FROM [priority]),
    'Sample request: printer does not print', 'The printer on the second floor shows a paper jam.', (SELECT TOP 1 sys_siteid FROM [euser] WHERE sys_eusername = 'enduser'), '(Default)'
GO
