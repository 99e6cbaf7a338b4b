CREATE TABLE IF NOT EXISTS Workflow (SubmitDate TEXT, WorkflowPath TEXT); -- SubmitDate: 'yyyy-MM-dd HH:mm:ss'
CREATE TABLE IF NOT EXISTS ResultFile (FilePath TEXT);
CREATE TABLE IF NOT EXISTS QCConfiguration (FilePath TEXT);
