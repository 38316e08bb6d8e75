/*
 * Generates ASP.NET pages in a UI project from its data objects, steered by a WizardConfig that
 * must be set before generation runs. GenProject first adds project-wide templates: build, and
 * optionally navigation, unit tests, master page, security, error reporting, Ajax and a themed
 * default page. It then builds a Form page and, optionally, a Browse page for each configured data
 * object. Each page gets a page template, a form or browse data-source template, a DataSource
 * bound to the data object, property templates picked through TemplateFactory, and action
 * templates. Warnings and exception messages collect in a string log, which GenProject returns.
 */
using System;
using System.Collections.Generic;
using EldaLio.Framework;
using EldaLio.Framework.Generic;
using EldaLio.Framework.Prj;
using EldaLio.Framework.Services;
using EldaLio.Framework.Symbols;
using EldaLio.Framework.Templates;
using static EldaLio.Framework.Utils;
using EldaLio.Framework.DBRepository;
using DBRepository = EldaLio.Framework.DBRepository;

namespace EldaLio.Templates.AspNet {
	using Utils = EldaLio.Framework.Utils;
	/// <summary>
	/// Holds the target project, the config and the run's error log; items with an existing name
	/// are either returned unchanged or deleted and rebuilt, depending on OverrideExistingItems.
	/// </summary>
	public class Wizard {

		/// <summary>
		/// The config stays null after construction, so GenProject and CreateBrowseItem throw
		/// through CheckWizardConfig until WizardConfig is assigned.
		/// </summary>
		public Wizard(UIProject pProject) {
			if (pProject == null) {
				throw new ArgumentNullException("pProject");
			}
			_project = pProject;
		}

		public WizardConfig WizardConfig {
			get {
				return _wizardConfig;
			}
			// Accepts null without a check; a null config is only caught when a generation method
			// calls CheckWizardConfig.
			set {
				_wizardConfig = value;
			}
		}


		public UIProject Project {
			get {
				return _project;
			}
		}

		#region Public Code

		/// <summary>
		/// Returns the accumulated log, which is empty when a run finishes without warnings or
		/// exceptions. Exceptions inside the loop are caught, so items created before the failure
		/// stay in the project.
		/// </summary>
		public string GenProject() {
			CheckWizardConfig();

			_errorLog = "";
			// This check runs before the progress bar starts, so the finally block does not run on
			// this early return.
			if (Project.DbProject == null) {
				string lErrorMsg = "Project has no BO-layer defined yet. The wizard can not run";
				MsgService.ShowError(lErrorMsg, "Project Definiton Error");
				_errorLog += lErrorMsg;
				return _errorLog;
			}

			IProgressBarService lPbs = Utils.ProgressBarService;

			try {
				// One progress step covers the required templates and one covers each data object;
				// three data objects give four steps.
				lPbs.StartProcess("ASP.NET Wizards", _wizardConfig.DataObjects.Count + 1);
				// Events stay suspended for the whole run; the finally block resumes them and
				// stops the progress bar even when a step throws.
				Project.Items.SuspendEvents();
				lPbs.Increment(1, "Adding Required Template");
				AddRequiredTemplates(_wizardConfig.AddNavigation, _wizardConfig.AddUnitTest, _wizardConfig.AddSecurity,_wizardConfig.EnabledPrecompilation, _wizardConfig.UseMasterPage, _wizardConfig.OverrideExistingItems);
				if (_wizardConfig.AddErrorReporting) {
					AddErrorReporting();
				}
				if (_wizardConfig.AddAjax) {
					AddAjax();
				}

				UIItem lDefaultPage;
				if (_wizardConfig.AddDefaultPage) {
					// If a "Default" item exists and overriding is off, CreatePageItem returns the
					// existing item, and that item is still marked as main.
					lDefaultPage = this.CreatePageItem("Default", "Pages", _wizardConfig.OverrideExistingItems, _wizardConfig.UseMasterPage);
					lDefaultPage.IsMain = true;

					// SetGlobalTheme throws when the global symbols cannot be found; the catch
					// below then ends the run before any data object is processed.
					SetGlobalTheme();
				}

				BaseItem lItem;
				foreach (DataObject lDataObject in _wizardConfig.DataObjects) {
					lPbs.Increment(1, "Creating " + lDataObject.Name);

					// CreateFormItem returns null when forms are disabled, the object has no table
					// or the table has no primary key, and that null is passed on to the browse.
					lItem = CreateFormItem(lDataObject);

					if (_wizardConfig.CreateBrowses) {
						CreateBrowseItem(lDataObject, lItem);
					}
				}
			} catch (Exception e) {
				MsgService.ShowException(e, "Wizard Failed", "Wizard Failed");
				_errorLog += e.Message;
			} finally {
				lPbs.StopProcess();
				Project.Items.ResumeEvents();
			}

			return _errorLog;
		}

		/// <summary>
		/// Writes the configured theme into the project-wide symbol object of AspxPageTemplate, so
		/// pages that use the global symbols share the theme.
		/// </summary>
		private void SetGlobalTheme() {
			Type lTemplateType = typeof(AspxPageTemplate);

			GlobalTemplateInstance lGti = Project.GlobalTemplateSymbols.Find(lTemplateType);
			if (lGti == null) {
				throw new Exception("could not get instance of template" + lTemplateType.FullName);
			}

			GlobalBasePageTemplateSymbols lBpts = lGti.SymbolObject as GlobalBasePageTemplateSymbols;
			if (lBpts == null) {
				throw new Exception("could not get instance of global symbol object");
			}

			lBpts.PageTheme = _wizardConfig.ThemeName;


		}

		private void AddErrorReporting() {
			TplInfo lInfo = TemplateFactory.Current.FindInfo(typeof(ErrorHandlingTemplate));

			Project.CreateExtensionTemplate(lInfo);
		}

		private void AddAjax() {
			// Looked up by full type name rather than by type; when no template of that name is
			// registered the wizard warns and carries on without Ajax.
			TplInfo lInfo = TemplateFactory.Current.FindInfo("EldaLio.Templates.AspNet.MicrosoftAjaxTemplate");

			if (lInfo == null) {
				MsgService.ShowWarning("You do not seem to have the Ajax Templates installed", "Ajax not found");
				return;
			}

			Project.CreateExtensionTemplate(lInfo);
		}

		/// <summary>
		/// Adds Navigation, UnitTest, MasterPage as required
		/// </summary>
		protected void AddRequiredTemplates(bool pAddNavigation, bool pAddUnitTests, bool pAddSecurity, bool pEnablePreCompilation, bool pUserMasterPage, bool pOverrideExistingItem) {
			if (pAddNavigation) {
				TplInfo lInfo = TemplateFactory.Current.FindInfo(typeof(Navigation));
				Project.CreateExtensionTemplate(lInfo);
			}

			// The build template is created on every call, not behind a flag, and its
			// precompilation option comes from the config.
			CreateBuildTemplate(pEnablePreCompilation);
		
			if (pAddUnitTests) {
				TplInfo lInfo = TemplateFactory.Current.FindInfo(typeof(UnitTest));
				Project.CreateExtensionTemplate(lInfo);
			}

			// CreateBrowseItem later requires a MasterPageItem on the web application when
			// UseMasterPage is on, so this step has to come before the browse pages.
			if (pUserMasterPage) {
				CreateMasterPage(pOverrideExistingItem);
			}

			if(pAddSecurity) {
				TplInfo lInfo = TemplateFactory.Current.FindInfo(typeof(SecurityTemplate));
				Project.CreateExtensionTemplate(lInfo);
			}
		}

		private void CreateBuildTemplate(bool pEnablePreCompilation) {
			// Unlike pages, no duplicate check is made here, so each call adds a new build item.
			BaseItem lNewItem = Project.CreateItem(typeof(WebBuildTemplate));
			WebBuildTemplate lBuildTemplate = lNewItem.ItemTemplate as WebBuildTemplate;
			lBuildTemplate.Options.IsPreCompilationEnabled = pEnablePreCompilation;
		}

		/// <summary>
		/// With overriding off, an existing "MasterPage" is kept as is, including its old theme;
		/// with overriding on it is deleted and rebuilt with the current ThemeName.
		/// </summary>
		private void CreateMasterPage(bool pOverrideExistingItem) {
			if (IsDuplicate("MasterPage")) {
				if (pOverrideExistingItem) {
					Project.Items["MasterPage"].Delete();
				} else {
					return;
				}
			}

			UIItem lNewItem = (UIItem)Project.CreateItem(typeof(AspxMasterPageTemplate));
			BasePageTemplate lTemplate = (BasePageTemplate)lNewItem.ItemTemplate;
			lTemplate.Options.PageTheme = _wizardConfig.ThemeName;
			lNewItem.Description = "** This is your Master Page";
		}

		/// <summary>
		/// Builds "&lt;Name&gt;Browse" (a "Customer" object gives "CustomerBrowse") under the
		/// "Browses" category. pFormItem may be null, which changes the actions added in
		/// CreateActionTemplates.
		/// </summary>
		public UIItem CreateBrowseItem(DataObject pDataObject, BaseItem pFormItem) {
			if (pDataObject == null) {
				throw new ArgumentNullException("pDataObject");
			}
			CheckWizardConfig();

			string lName = pDataObject.Name + "Browse";
			if (IsDuplicate(lName)) {
				if (!_wizardConfig.OverrideExistingItems) {
					// An existing item is returned untouched; the "as" cast yields null if that
					// item is not a UIItem.
					return Project.Items[lName] as UIItem;
				} else {
					Project.Items[lName].Delete();
				}
			}

			if (_wizardConfig.UseMasterPage) {
				WebApplication lWebApplication = Project.ProjectTemplate as WebApplication;
				if (lWebApplication.MasterPageItem == null) {
					// Inside GenProject this exception is caught, which also stops processing of
					// the remaining data objects.
					throw new Exception("You have requested to use Master Page but no Master Page Item is found on the project");
				}
			}

			// Any duplicate was deleted above, so CreatePageItem always builds a new page here.
			UIItem lBrowseItem = CreatePageItem(lName, "Browses", _wizardConfig.OverrideExistingItems, _wizardConfig.UseMasterPage);
			BasePageTemplate lTemplate = (lBrowseItem.ItemTemplate as BasePageTemplate);



			// The browse template is created as a child of the page template and initialized
			// before the data source is bound to it.
			BrowseTemplate lBrowseTemplate = (BrowseTemplate)TemplateFactory.Current.Create(typeof(BrowseTemplate), lTemplate);
			lBrowseTemplate.InitializeTemplates();

			DataSource lDataSource = CreateDataSource(lBrowseItem, pDataObject, lBrowseTemplate);
			CreateActionTemplates(lBrowseTemplate, pFormItem);
			// The number of columns examined is capped by NumBrowseFields, a different limit from
			// the one used for forms.
			CreateDataSourceProperties(lDataSource, pDataObject, _wizardConfig.NumBrowseFields);


			if (_wizardConfig.UseBrowseLocators) {
				TemplateFactory.Current.CreateTemplate(typeof(BrowseLocatorTemplate).FullName, lBrowseTemplate, true);
			}
			return lBrowseItem;
		}

		private void CheckWizardConfig() {
			if (_wizardConfig == null) {
				throw new Exception("The Wizard Config was never correctly set. Currently it's null");
			}
		}

		/// <summary>
		/// Adds button-style action templates to a form or browse template according to the
		/// config's flags. Every action gets its location from SetGlobalActionLocation.
		/// </summary>
		private void CreateActionTemplates(DataSourceTemplate pDataSourceTemplate, BaseItem pFormItem) {
			if (pDataSourceTemplate == null) {
				throw new ArgumentNullException("pDataSourceTemplate");
			}

			// A collection template with no form item counts as edit-only, and the insert, change,
			// delete, view and select actions are then skipped.
			bool lOnlyEditMode = pDataSourceTemplate is IDataSourceTemplateCollection && pFormItem == null;
			if(!lOnlyEditMode){

				//we dont want all these actions if we are in edit mode
				if (_wizardConfig.BrowseAddInsertAction) {
					InsertTemplate lInsert = (InsertTemplate)pDataSourceTemplate.AddAction(typeof(InsertTemplate));
					_wizardConfig.SetGlobalActionLocation(lInsert.Options.GlobalSymbols, pDataSourceTemplate);
				}

				if (_wizardConfig.BrowseAddChangeAction) {
					ChangeTemplate lChange = (ChangeTemplate)pDataSourceTemplate.AddAction(typeof(ChangeTemplate));
					_wizardConfig.SetGlobalActionLocation(lChange.Options.GlobalSymbols, pDataSourceTemplate);
				}

				if (_wizardConfig.BrowseAddDeleteAction) {
					DeleteTemplate lDelete = (DeleteTemplate)pDataSourceTemplate.AddAction(typeof(DeleteTemplate));
					_wizardConfig.SetGlobalActionLocation(lDelete.Options.GlobalSymbols, pDataSourceTemplate);
				}

				if (_wizardConfig.BrowseAddViewAction) {
					ViewTemplate lView = (ViewTemplate)pDataSourceTemplate.AddAction(typeof(ViewTemplate));
					_wizardConfig.SetGlobalActionLocation(lView.Options.GlobalSymbols, pDataSourceTemplate);
				}

				// Select is only added to browse templates, never to forms.
				if (pDataSourceTemplate is BrowseTemplate && _wizardConfig.BrowseAddSelectAction) {
					SelectTemplate lSelect = (SelectTemplate)pDataSourceTemplate.AddAction(typeof(SelectTemplate));
					_wizardConfig.SetGlobalActionLocation(lSelect.Options.GlobalSymbols, pDataSourceTemplate);
				}
			} 

			if (pDataSourceTemplate is IDataSourceTemplateCollection) {
				if (_wizardConfig.UseEditInplace) {
					if (!pDataSourceTemplate.IsReadOnly) {
						// Edit-in-place is used only for small objects: with
						// UseEIPWhenFieldLessThan at 6, an object with 5 simple properties gets an
						// EditTemplate and one with 6 does not.
						if (pDataSourceTemplate.DataSource.RootObject.SimpleProperties.Count < _wizardConfig.UseEIPWhenFieldLessThan) {
							EditTemplate lEdit = (EditTemplate)pDataSourceTemplate.AddAction(typeof(EditTemplate));
							_wizardConfig.SetGlobalActionLocation(lEdit.Options.GlobalSymbols, pDataSourceTemplate);
						}
					}
				}
			} else {
				// Templates that are not collections, such as forms, always get Save and Cancel,
				// regardless of the config flags.
				SaveTemplate lSave = (SaveTemplate)pDataSourceTemplate.AddAction(typeof(SaveTemplate));
				_wizardConfig.SetGlobalActionLocation(lSave.Options.GlobalSymbols, pDataSourceTemplate);

				CancelTemplate lCancel = (CancelTemplate)pDataSourceTemplate.AddAction(typeof(CancelTemplate));
				_wizardConfig.SetGlobalActionLocation(lCancel.Options.GlobalSymbols, pDataSourceTemplate);
			}
		}

		private BaseTable GetTable(DataObject pDataObject) {
			if (pDataObject == null) {
				throw new ArgumentNullException("pDataObject");
			}
			// An empty table id means the data object is not mapped to a table, and callers treat
			// null as "no table".
			if (pDataObject.DataStoreTableId == Guid.Empty) {
				return null;
			}

			BaseTable lTable = _project.DbProject.DbRepository.Tables[pDataObject.DataStoreTableId];
			return lTable;
		}

		/// <summary>
		/// Rejects a null or empty name or category. An existing item is returned as is when
		/// overriding is off, without the validation template that new pages receive.
		/// </summary>
		private UIItem CreatePageItem(string pName, string pCategory, bool pOverrideExistingItem, bool pUseMasterPage) {
			if (string.IsNullOrEmpty(pName)) {
				throw new ArgumentNullException("pName");
			}

			if (string.IsNullOrEmpty(pCategory)) {
				throw new ArgumentNullException("pCategory");
			}

			if (IsDuplicate(pName)) {
				if (!pOverrideExistingItem) {
					return (UIItem)Project.Items[pName];
				} else {
					Project.Items[pName].Delete();
				}
			}

			UIItem lNewItem = (UIItem)Project.CreateItem(typeof(AspxPageTemplate));
			lNewItem.Name = pName;
			lNewItem.Category = pCategory;

			BasePageTemplate lTemplate = lNewItem.ItemTemplate as BasePageTemplate;
			// The master-page option is only ever switched on here, never set to false, so a
			// template default of true would be kept.
			if (pUseMasterPage) {
				lTemplate.Options.UseMasterPage = true;
			}

			
			// Every newly created page gets a ValidationTemplate attached to its item template.
			TemplateFactory.Current.CreateTemplate(typeof(ValidationTemplate).FullName, lNewItem.ItemTemplate , true);
			
			return lNewItem;
		}

		private bool IsDuplicate(string pName) {
			if (string.IsNullOrEmpty(pName)) {
				throw new ArgumentNullException("pName");
			}

			// Relies on the items indexer returning null for an unknown name.
			if (Project.Items[pName] != null) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds "&lt;Name&gt;Form" under the "Forms" category. The duplicate check comes before
		/// the CreateForms check, so with overriding on and CreateForms off an existing form is
		/// deleted and null is returned.
		/// </summary>
		public BaseItem CreateFormItem(DataObject pDataObject) {
			if (pDataObject == null) {
				throw new ArgumentNullException("pDataObject");
			}

			string lName = pDataObject.Name + "Form";
			if (IsDuplicate(lName)) {
				if (!_wizardConfig.OverrideExistingItems) {
					return Project.Items[lName];
				} else {
					Project.Items[lName].Delete();
				}
			}

			if (!_wizardConfig.CreateForms) {
				return null;
			}

			if (pDataObject == null) {
				throw new ArgumentNullException("pDataObject");
			}

			BaseTable lTable = this.GetTable(pDataObject);
			if (lTable == null) {
				// Missing tables or keys do not stop the run; they add a warning line to the log
				// and skip this form.
				_errorLog = _errorLog + "Warning: Form not generated for Entity " + pDataObject.Name + " because it has no table." + Environment.NewLine;
				return null;
			}
			if (lTable.PrimaryKey == null) {
				string lMessage = "Warning: Form not generated for Entity " + lTable.Name + " because it does not have a Primary Key.";
				_errorLog = _errorLog + lMessage + Environment.NewLine;
				return null;
			}

			UIItem lFormItem = CreatePageItem(lName, "Forms", _wizardConfig.OverrideExistingItems, _wizardConfig.UseMasterPage);
			BasePageTemplate lTemplate = lFormItem.ItemTemplate as BasePageTemplate;
			FormTemplate lFormTemplate = (FormTemplate)TemplateFactory.Current.Create(typeof(FormTemplate), lTemplate);

			// FormType must be exactly "DetailsView" or "FormView"; any other value throws after
			// the page item has been created, and that page stays in the project.
			if (_wizardConfig.FormType == "DetailsView") {
				lFormTemplate.Options.FormType = FormTemplateSymbols.FormTypeEnum.DetailsView;
			} else if (_wizardConfig.FormType == "FormView") {
				lFormTemplate.Options.FormType = FormTemplateSymbols.FormTypeEnum.FormView;
			} else {
				throw new ArgumentException("Unknown Value for Form Type : " + _wizardConfig.FormType);
			}

			DataSource lDataSource = CreateDataSource(lFormItem , pDataObject, lFormTemplate); //Create a DataSource for this object type
			this.CreateDataSourceProperties(lDataSource, pDataObject, _wizardConfig.NumFormFields);
			// Actions are added after the properties, with a null form item, so Save and Cancel go
			// onto forms.
			CreateActionTemplates(lFormTemplate, null);

			return lFormItem;
		}

		/// <summary>
		/// Names the source "&lt;Name&gt;DataSource" and binds the single-element root path, the
		/// object name, to the given template.
		/// </summary>
		private static DataSource CreateDataSource(UIItem pItem, DataObject pDataObject, DataSourceTemplate pTemplate) {
			if (pItem == null) {
				throw new ArgumentNullException("pItem");
			}

			if (pDataObject == null) {
				throw new ArgumentNullException("pDataObject");
			}

			if (pTemplate == null) {
				throw new ArgumentNullException("pTemplate");
			}

			DataSource lDataSource = new DataSource(pDataObject.Name + "DataSource", pDataObject, true ,pItem);
			lDataSource.SetTemplate(new string[] { pDataObject.Name }, pTemplate);
			return lDataSource;
		}

		/// <summary>
		/// Every property visited counts against pNrOfitems, including those skipped below. With a
		/// limit of 3 and properties Id, a byte[] row version on a table without a key, Name and
		/// Email, only Id and Name get templates and Email is never reached. A limit of zero or
		/// less adds nothing.
		/// </summary>
		private void CreateDataSourceProperties(DataSource pDataSource, DataObject pDataObject, int pNrOfitems) {
			if (pDataSource == null) {
				throw new ArgumentNullException("pDataSource");
			}
			if (pDataObject == null) {
				throw new ArgumentNullException("pDataObject");
			}

			int lItemCount = 0;

			foreach (IDataProperty lDataProperty in pDataObject.DataProperties) {
				if(lItemCount >= pNrOfitems) {
					break;
				}
				lItemCount++;
				
				if (lDataProperty is DataPropertyObjectReference) {
					// The cast selects the object-reference overload; all other properties go
					// through the IDataProperty overload.
					this.CreateDataProperty(pDataSource, lDataProperty as DataPropertyObjectReference);
				} else {
					// dont add rowVersion is the object has no PK
					if (lDataProperty.PropertyType != typeof(byte[]) || !(pDataSource.Table.PrimaryKey == null)) {
						//also remove the virtual duplicate columns "_Date" "_Time"
						if (lDataProperty.IsVirtual && (lDataProperty.Name.EndsWith("_Date") || lDataProperty.Name.EndsWith("_Time") || lDataProperty.Name == "VirtualPk")) {
							// do nothing
						} else {
							this.CreateDataProperty(pDataSource, lDataProperty);
						}
					}
				}
			
			}
		}

		/// <summary>
		/// Binds a plain property at the two-level path root/property; if no candidate template
		/// exists, the property is left without one.
		/// </summary>
		private void CreateDataProperty(DataSource pDataSource, IDataProperty pDataProperty) {
			if (pDataSource == null) {
				throw new ArgumentNullException("pDataSource");
			}
			if (pDataProperty == null) {
				throw new ArgumentNullException("pDataPropertyObjectReference");
			}

			string[] lPath = new string[] { pDataSource.RootObject.Name, pDataProperty.Name };
			IDataSourceTemplate lTemplate = ChooseTemplate(pDataProperty, pDataSource.Item, pDataSource.Template as DataSourceTemplate);
			if (lTemplate == null) {
				return; //no template found;
			}

			pDataSource.SetTemplate(lPath, lTemplate);
		}

		/// <summary>
		/// Foreign-key references are resolved only when ResolveForeignKeys is on; collections are
		/// skipped. An optional drop-down goes at root/reference, and description columns go at the
		/// three-level path root/reference/property.
		/// </summary>
		private void CreateDataProperty(DataSource pDataSource, DataPropertyObjectReference pDataPropertyObjectReference) {
			if (pDataPropertyObjectReference == null) {
				throw new ArgumentNullException("pDataPropertyObjectReference");
			}

			if (pDataPropertyObjectReference.IsCollection) { //We are not going to do much for collections yet
				return;
			}

			IDataSourceTemplate lTemplate;

			if (!_wizardConfig.ResolveForeignKeys) {
				return;
			}

			if (_wizardConfig.UseDropDownTemplate) {
				lTemplate = ChooseTemplate(pDataPropertyObjectReference, pDataSource.Item, pDataSource.Template as DataSourceTemplate);
				if (lTemplate != null) {
					pDataSource.SetTemplate(new string[] { pDataSource.RootObject.Name, pDataPropertyObjectReference.Name }, lTemplate);
				}
			}


			if (_wizardConfig.StringAsDescriptionForBrowse) {
				List<IDataProperty> lLookups = GetLookup(pDataPropertyObjectReference, _wizardConfig.StringAsDescriptionForBrowse, _wizardConfig.LookupQuantity);
				if (lLookups == null) {
					return;
				}
				foreach (IDataProperty lProperty in lLookups) {
					string[] lPath = new string[] {pDataSource.RootObject.Name , pDataPropertyObjectReference.Name, lProperty.Name };
					lTemplate = ChooseTemplate(lProperty, pDataSource.Item, pDataSource.Template as DataSourceTemplate);
					if (lTemplate != null) {
						pDataSource.SetTemplate(lPath, lTemplate);
					}
				}
			}
		}

		/// <summary>
		/// Picks the display columns of a referenced object in three tiers. First come all
		/// non-virtual properties whose column is marked as a description, with no limit. Then,
		/// only if the flag is set, come non-virtual, non-key string columns up to pLookupQuantity.
		/// Last come any simple properties, up to the same count. With a quantity of 2 and no
		/// description columns, string columns Code, Name and Notes yield Code and Name. Returns
		/// null if every tier is empty.
		/// </summary>
		private static List<IDataProperty> GetLookup(DataPropertyObjectReference pDataObject, bool pAddStringAsDescriptionForBrowse, int pLookupQuantity) {
			if (pDataObject == null) {
				throw new ArgumentNullException("pDataObject");
			}

			if (pDataObject.IsCollection) {
				//No look ups for collections
				throw new ArgumentException("Collections are not supported as Lookups.");
			}

			List<IDataProperty> lLookups = new List<IDataProperty>();
			DataObject lRefObject = pDataObject.ReferencedObject;

			// try to get lookups using column descriptions in the db first
			foreach (IDataProperty lRefProperty in lRefObject.SimpleProperties) {
				if (!lRefProperty.IsVirtual && lRefProperty.Column != null && lRefProperty.Column.IsDescription.Value) {
					lLookups.Add(lRefProperty);
				}
			}

			if (lLookups.Count > 0) return lLookups;

			if (pAddStringAsDescriptionForBrowse) {
				//Get the first String column as the Description	
				foreach (IDataProperty lRefProperty in lRefObject.SimpleProperties) {
					if (!lRefProperty.IsVirtual) {
						Column lDbColumn = lRefProperty.Column;
						if (lDbColumn != null && !lDbColumn.IsPrimaryKey && lDbColumn.GwType.Value == DBRepository.GwType.String) {
							if (lLookups.Count < pLookupQuantity) {
								lLookups.Add(lRefProperty);
							}
						}
					}
				}

				if (lLookups.Count > 0) return lLookups;

				// take the first few properties
				foreach (IDataProperty lRefProperty in lRefObject.SimpleProperties) {
					if (lLookups.Count < pLookupQuantity) {
						lLookups.Add(lRefProperty);
					}
				}

				if (lLookups.Count > 0) return lLookups;
			}

			return null; //Cound not find a description
		}

		/// <summary>
		/// Asks the factory for candidate templates, lets the data-source template pick the default
		/// one and creates it as a child of that template. No candidates gives null, which callers
		/// treat as "skip"; a failed pick or creation throws. Virtual, so subclasses can change the
		/// choice.
		/// </summary>
		protected virtual IDataSourceTemplate ChooseTemplate(IDataProperty pProperty, BaseItem pItem, DataSourceTemplate pTemplate) {
			if (pProperty == null) {
				throw new ArgumentNullException("pProperty");
			}

			if (pItem == null) {
				throw new ArgumentNullException("pItem");
			}

			if (pTemplate == null) {
				throw new ArgumentNullException("pTemplate");
			}

			List<TplInfo> lInfos = TemplateFactory.Current.GetPossibleTemplatesFor(pProperty, pItem);
			if (lInfos.Count < 1) {
				return null;
			}
	
			TplInfo lDefaultInfo = pTemplate.GetDefaultPropertyTemplate(pProperty, lInfos);
			if (lDefaultInfo == null) {
				throw new Exception("GetDefaultPropertyTemplate did not find any template");
			}

			IDataSourceTemplate lChosenTemplate = (IDataSourceTemplate)TemplateFactory.Current.Create(lDefaultInfo, pTemplate);
			if (lChosenTemplate == null) {
				throw new Exception("ChooseTemplate failed to find/create a BaseProperty Template.");
			}
			if (lChosenTemplate.ParentTemplate == null) {
				throw new Exception("The parent should be the item template");
			}

			return lChosenTemplate;
		}

		/// <summary>
		/// Returns the first info in list order whose DisplayName matches the kind of template:
		/// "BrowseTemplate" for browses, "Basic Property" for forms, otherwise null.
		/// </summary>
		protected virtual TplInfo GetDefaultPropertyTemplate(DataSourceTemplate pTemplate, List<TplInfo> pTplInfos) {
			//We have to make sure that the right default template is selected here
			TplInfo lDefaultInfo;
			foreach (TplInfo lInfo in pTplInfos) {
				if (pTemplate is BrowseTemplate && lInfo.DisplayName == "BrowseTemplate") {
					lDefaultInfo = lInfo;
					return lDefaultInfo;
				} else  if (pTemplate is FormTemplate && lInfo.DisplayName == "Basic Property") {
					lDefaultInfo = lInfo;
					return lDefaultInfo;
				}
			}
			return null;
		}


		#endregion


		#region Private Properties...

		/// <summary>
		/// Set once in the constructor and never null afterward.
		/// </summary>
		private UIProject _project;
		/// <summary>
		/// Reset to empty by GenProject; before the first run it is null, which string
		/// concatenation treats as empty.
		/// </summary>
		private string _errorLog;
		private WizardConfig _wizardConfig;


		#endregion
	}
}
