/*
 * Service layer for ReportDs entities, keyed by long, with all behaviour inherited from
 * BaseEntityService. The concrete ReportDsService is registered under the ReportDs metadata name
 * and passes that name to the base.
 */
using System;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Report.Manager.Services;



	namespace VALRELIO.Report{
		namespace Manager{
			namespace Services{
				[Version("1.0.0.0")]
				[Generated]
				public abstract class AbstractReportDsService : BaseEntityService<long,ReportDs>, IReportDsService {
				
					 protected const string  METADATA_NAME = "VALRELIO.Report.Manager.ReportDs";

					protected AbstractReportDsService(string entityName) : base (entityName)  {
					}
											}
				
				[Business("VALRELIO.Report.Manager.ReportDs",MetadataRuntimeType.ServiceType)]
				public class ReportDsService : AbstractReportDsService {
						/// <summary>
						/// The constructors are protected, so code outside the class hierarchy
						/// cannot create an instance with new.
						/// </summary>
						protected ReportDsService() : base("VALRELIO.Report.Manager.ReportDs") {}
			protected ReportDsService(string entityName) : base(entityName) {}
						}
				
			}
		}
	}
