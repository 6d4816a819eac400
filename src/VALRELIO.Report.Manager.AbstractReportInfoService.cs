/*
 * Service base for ReportInfo entities that connects IReportInfoService to protected abstract
 * methods. Each interface member is implemented explicitly and forwards its arguments unchanged to
 * an abstract method of the same name, then returns that method's result. A subclass supplies
 * upload, edit, download, enable, temporary upload and file-retrieval logic. Callers reach that
 * logic only through the interface.
 */
using System;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Report.Manager.Services;
using VALRELIO.Runtime.WebUI.Controllers;


	namespace VALRELIO.Report{
		namespace Manager{
			namespace Services{
				[Version("1.0.0.0")]
				[Generated]
				public abstract class AbstractReportInfoService : BaseEntityService<long,ReportInfo>, IReportInfoService {
				
					 protected const string  METADATA_NAME = "VALRELIO.Report.Manager.ReportInfo";

					protected AbstractReportInfoService(string entityName) : base (entityName)  {
					}
						
				/// <summary>
				/// Subclasses implement this; the interface call below only forwards to it, so the
				/// returned long comes straight from the override.
				/// </summary>
				[Generated]
				protected abstract long UploadReport(ReportInfo reportInfo);

				/// <summary>
				/// Explicit implementation, visible only through an IReportInfoService reference,
				/// which keeps the protected override hidden from direct callers.
				/// </summary>
				[Generated]
				long IReportInfoService.UploadReport(ReportInfo reportInfo) {
					long tempResult = UploadReport(reportInfo);
					return tempResult;
				}
				
				[Generated]
				protected abstract void EditReport(ReportInfo reportInfo);

				[Generated]
				void IReportInfoService.EditReport(ReportInfo reportInfo) {
					EditReport(reportInfo);
				}
				
				[Generated]
				protected abstract bool DownloadReport(long reportInfoId);

				[Generated]
				bool IReportInfoService.DownloadReport(long reportInfoId) {
					bool tempResult = DownloadReport(reportInfoId);
					return tempResult;
				}
				
				[Generated]
				protected abstract long ReportEnable(long reportId,bool isEnable);

				[Generated]
				long IReportInfoService.ReportEnable(long reportId,bool isEnable) {
					long tempResult = ReportEnable(reportId,isEnable);
					return tempResult;
				}
				
				/// <summary>
				/// Takes an uploaded HTTP file and returns a ReportVersion built by the subclass.
				/// </summary>
				[Generated]
				protected abstract ReportVersion UploadTempReport(VALRELIOHttpFile reportFile);

				[Generated]
				ReportVersion IReportInfoService.UploadTempReport(VALRELIOHttpFile reportFile) {
					ReportVersion tempResult = UploadTempReport(reportFile);
					return tempResult;
				}
				
				/// <summary>
				/// Takes a report version id and returns a file object for download; the argument
				/// passes through unchanged.
				/// </summary>
				[Generated]
				protected abstract VALRELIOHttpFile PrivateDown(long reportVersionId1);

				[Generated]
				VALRELIOHttpFile IReportInfoService.PrivateDown(long reportVersionId1) {
					VALRELIOHttpFile tempResult = PrivateDown(reportVersionId1);
					return tempResult;
				}
			}
				
				
			}
		}
	}
