/*
 * Completes the EF Core model for COPOSWebContext. It forces Npgsql's legacy timestamp mapping
 * before any context exists. OnModelCreating then declares single and composite primary keys,
 * keyless types and views, and pairs navigations with their foreign keys and inverse collections
 * where conventions would fail. Every query and SaveChanges through the context relies on this
 * model, so a key or relationship declared wrongly shows up as a model-building exception on first
 * use or as wrong SQL.
 */
using Microsoft.EntityFrameworkCore;

namespace COPOSWeb.Repository;

/// <summary>
/// The mapping that conventions can't infer: keys with other names, composite keys, the views,
/// the navigations that two foreign keys to one table make ambiguous, and the foreign keys named
/// X for a navigation XNavigation.
/// </summary>
public partial class COPOSWebContext
{
    /// <summary>
    /// The code keeps local times in DateTime values, as the original datetime columns did, so
    /// DateTime maps to timestamp without time zone.
    /// </summary>
    static COPOSWebContext()
    {
        // A static constructor runs before the first COPOSWebContext is created, so the switch is
        // set before Npgsql reads it. The switch is process-wide, so every Npgsql connection in
        // the app gets the same mapping.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
    }

    /// <summary>
    /// EF Core calls this once per context type and caches the resulting model, so changes here
    /// take effect on the next start.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // These keys have property names that don't follow the Id or <Type>Id convention; for
        // example, KeyStaff is keyed by EmployeeId, while convention would look for Id or
        // KeyStaffId.
        modelBuilder.Entity<ArithmeticOperator>().HasKey(e => e.ArithmeticId);
        modelBuilder.Entity<BoardMemberType>().HasKey(e => e.SectorId);
        modelBuilder.Entity<CoposHelpLink>().HasKey(e => e.HelpLinkId);
        modelBuilder.Entity<CoposHelpLinkType>().HasKey(e => e.HelpLinkTypeId);
        modelBuilder.Entity<FeedbackSubject>().HasKey(e => e.SubjectId);
        modelBuilder.Entity<KeyStaff>().HasKey(e => e.EmployeeId);
        modelBuilder.Entity<M3InitiativeAnswerType>().HasKey(e => e.AnswerTypeId);
        modelBuilder.Entity<M3InitiativeCommunity>().HasKey(e => e.CommunityId);
        modelBuilder.Entity<M3InitiativeDomain>().HasKey(e => e.DomainId);
        modelBuilder.Entity<M3InitiativeDuration>().HasKey(e => e.DurationId);
        modelBuilder.Entity<M3InitiativeIndicator>().HasKey(e => e.IndicatorId);
        modelBuilder.Entity<M3InitiativePartnerType>().HasKey(e => e.PartnershipId);
        modelBuilder.Entity<M3InitiativePartnershipType>().HasKey(e => e.PartnershipTypeId);
        modelBuilder.Entity<M3InitiativeProgress>().HasKey(e => e.ProgressId);
        modelBuilder.Entity<M3InitiativeStatus>().HasKey(e => e.StatusId);
        modelBuilder.Entity<M3InitiativeStrategy>().HasKey(e => e.StrategyId);
        modelBuilder.Entity<M3StrategyType>().HasKey(e => e.StrategyTypeId);
        modelBuilder.Entity<OsCategory>().HasKey(e => e.CategoryId);
        modelBuilder.Entity<OsDocType>().HasKey(e => e.TypeId);
        modelBuilder.Entity<OsDocument>().HasKey(e => e.DocumentId);
        modelBuilder.Entity<OsDocumentationType>().HasKey(e => e.DocumentationTypeId);
        modelBuilder.Entity<OsDocumentationTypeGroup>().HasKey(e => e.DocumentationTypeGroupId);
        modelBuilder.Entity<OsGoal>().HasKey(e => e.GoalId);
        modelBuilder.Entity<OsNote>().HasKey(e => e.NoteId);
        modelBuilder.Entity<OsStandard>().HasKey(e => e.StandardId);
        modelBuilder.Entity<OverviewRule>().HasKey(e => e.RuleId);
        modelBuilder.Entity<PdfItemNumber>().HasKey(e => e.Pdfnumber);
        // With ReportId as the sole key, there is at most one RiskAssessmentRange row per report.
        modelBuilder.Entity<RiskAssessmentRange>().HasKey(e => e.ReportId);
        modelBuilder.Entity<TransactionMessage>().HasKey(e => e.TransactionId);
        modelBuilder.Entity<UserAgreementInfo>().HasKey(e => e.AgreementId);
        // A string key, so each Username appears once.
        modelBuilder.Entity<UserKeystoneLoginInformation>().HasKey(e => e.Username);
        modelBuilder.Entity<UserLogin>().HasKey(e => e.UserLoginGuid);

        // Composite keys: each combination must be unique, and the order of the anonymous type's
        // members is the key's column order.
        modelBuilder.Entity<AgencyCounty>().HasKey(e => new { e.AgencyId, e.CountyId });
        modelBuilder.Entity<AutoFill>().HasKey(e => new { e.ToSectionId, e.ToQuestionId, e.ToHeadingId });
        // Having ApproveDate in the key lets the same user record several approvals for one
        // agency, as long as the timestamps differ.
        modelBuilder.Entity<BoardApproval>().HasKey(e => new { e.AgencyId, e.UserId, e.ApproveDate });
        modelBuilder.Entity<M3CommunityDomain>().HasKey(e => new { e.InitiativeId, e.AgencyId, e.ReportId, e.DomainId });
        modelBuilder.Entity<M3CommunityGeneralComment>().HasKey(e => new { e.InitiativeId, e.AgencyId, e.ReportId, e.StrategyId });
        modelBuilder.Entity<M3CommunityIndicator>().HasKey(e => new { e.InitiativeId, e.AgencyId, e.ReportId, e.IndicatorId });
        modelBuilder.Entity<M3CommunityIndicatorAnswer>().HasKey(e => new { e.InitiativeId, e.AgencyId, e.ReportId, e.IndicatorId, e.AnswerTypeId });
        modelBuilder.Entity<M3CommunityIndicatorNote>().HasKey(e => new { e.InitiativeId, e.AgencyId, e.ReportId, e.IndicatorId });
        modelBuilder.Entity<M3CommunityPartner>().HasKey(e => new { e.InitiativeId, e.AgencyId, e.ReportId, e.PartnerType });
        modelBuilder.Entity<M3CommunityReportModified>().HasKey(e => new { e.InitiativeId, e.ReportId, e.UserId, e.Date });
        modelBuilder.Entity<M3CommunityStrategy>().HasKey(e => new { e.InitiativeId, e.AgencyId, e.ReportId, e.StrategyId });
        modelBuilder.Entity<M3InitiativeIndicatorExport>().HasKey(e => new { e.IndicatorId, e.ReportId });
        modelBuilder.Entity<M3StrategyExport>().HasKey(e => new { e.StrategyId, e.ReportId });
        modelBuilder.Entity<OsAnswer>().HasKey(e => new { e.AgencyId, e.StandardId });
        modelBuilder.Entity<OsDocTypeAnswer>().HasKey(e => new { e.StandardId, e.AgencyId, e.TypeId });
        modelBuilder.Entity<OsDocTypeOther>().HasKey(e => new { e.StandardId, e.AgencyId });
        modelBuilder.Entity<OsHistory>().HasKey(e => new { e.AgencyId, e.StandardId, e.Hdate });
        modelBuilder.Entity<OsPermission>().HasKey(e => new { e.UserId, e.CategoryId });
        modelBuilder.Entity<OsStandardDocument>().HasKey(e => new { e.StandardId, e.DocumentId });
        modelBuilder.Entity<OsStandardDocumentationTypeAnswer>().HasKey(e => new { e.StandardId, e.DocumentationTypeId, e.AgencyId });
        modelBuilder.Entity<OsDocumentationTypeGroupDocumentationType>().HasKey(e => new { e.DocumentationTypeGroupId, e.DocumentationTypeId });
        modelBuilder.Entity<QcLogNote>().HasKey(e => new { e.LogId, e.CreatedOn });
        modelBuilder.Entity<Quarter1Submitted>().HasKey(e => new { e.AgencyId, e.ReportId });
        modelBuilder.Entity<Quarter2Submitted>().HasKey(e => new { e.AgencyId, e.ReportId });
        modelBuilder.Entity<Quarter3Submitted>().HasKey(e => new { e.AgencyId, e.ReportId });
        modelBuilder.Entity<Quarter4Submitted>().HasKey(e => new { e.AgencyId, e.ReportId });
        modelBuilder.Entity<TargetNumbersSubmitted>().HasKey(e => new { e.AgencyId, e.ReportId });
        modelBuilder.Entity<SectionCompleted>().HasKey(e => new { e.SectionId, e.AgencyId });
        // Having Quarter in the key allows one row per section, agency and quarter; for example,
        // section 5 of agency 12 can hold separate rows for two quarters.
        modelBuilder.Entity<SectionModified>().HasKey(e => new { e.SectionId, e.AgencyId, e.Quarter });
        modelBuilder.Entity<SentReport>().HasKey(e => new { e.UserId, e.DateSent });
        modelBuilder.Entity<UserAgreement>().HasKey(e => new { e.UserId, e.AgreementId });
        modelBuilder.Entity<UserPermission>().HasKey(e => new { e.PartId, e.UserId });
        // Keyless, so EF never tracks OldPassword rows: they can be queried but not inserted or
        // updated through SaveChanges.
        modelBuilder.Entity<OldPassword>().HasNoKey();

        // These map to database views, which EF queries by these names and for which no migration
        // creates tables. The keyless ones are read-only.
        modelBuilder.Entity<VWAdminEmailRecipients>().HasNoKey().ToView(nameof(VWAdminEmailRecipients));
        modelBuilder.Entity<VWOrganizationalEmailRecipients>().HasNoKey().ToView(nameof(VWOrganizationalEmailRecipients));
        modelBuilder.Entity<VWReportSubmissionDates>().HasNoKey().ToView(nameof(VWReportSubmissionDates));
        // The view name is the text of nameof(VWStandardComplianceStatuses),
        // "VWStandardComplianceStatuses", not this entity's type name.
        modelBuilder.Entity<VWStandardComplianceStatus>().HasNoKey().ToView(nameof(VWStandardComplianceStatuses));
        modelBuilder.Entity<VWStandardsLastModified>().HasNoKey().ToView(nameof(VWStandardsLastModified));
        // These two views are not marked keyless, so EF expects a primary key for them and can
        // track their rows.
        modelBuilder.Entity<VWCurrentBoardVacancies>().ToView(nameof(VWCurrentBoardVacancies));
        modelBuilder.Entity<VWInitiativeDetails>().ToView(nameof(VWInitiativeDetails));

        // Each reference here gets its own inverse collection and foreign key property. That lets
        // EF tell the three user-side links and the Users collection apart; left to conventions,
        // the links would be ambiguous and model building would fail.
        modelBuilder.Entity<Agency>(entity =>
        {
            entity.HasOne(a => a.Specialist).WithMany(u => u.AgencySpecialists).HasForeignKey(a => a.SpecialistId);
            entity.HasOne(a => a.BackupSpecialist).WithMany(u => u.AgencyBackupSpecialists).HasForeignKey(a => a.BackupSpecialistId);
            entity.HasOne(a => a.WeatherizationMonitor).WithMany(u => u.AgencyWeatherizationMonitors).HasForeignKey(a => a.WeatherizationMonitorId);
            entity.HasMany(a => a.Users).WithOne(u => u.Agency).HasForeignKey(u => u.AgencyId);
            // OrganizationType holds the key value and OrganizationTypeNavigation holds the loaded
            // entity; conventions would instead look for a key named after the navigation.
            entity.HasOne(a => a.OrganizationTypeNavigation).WithMany(t => t.Agencies).HasForeignKey(a => a.OrganizationType);
        });

        modelBuilder.Entity<ValidationWarning>(entity =>
        {
            // Operator1 and Operator2 point at the same table, each with its own inverse
            // collection. LogicalOperator has no inverse, hence WithMany() without a navigation.
            entity.HasOne(v => v.Operator1Navigation).WithMany(o => o.ValidationWarningOperator1Navigations).HasForeignKey(v => v.Operator1);
            entity.HasOne(v => v.Operator2Navigation).WithMany(o => o.ValidationWarningOperator2Navigations).HasForeignKey(v => v.Operator2);
            entity.HasOne(v => v.LogicalOperatorNavigation).WithMany().HasForeignKey(v => v.LogicalOperator);
        });

        modelBuilder.Entity<AutoComplete>(entity =>
        {
            // The left and right groups are two keys into the same group table, paired with
            // distinct inverse collections. Validator below follows the same pattern.
            entity.HasOne(a => a.LeftGroupNavigation).WithMany(g => g.AutoCompleteLeftGroupNavigations).HasForeignKey(a => a.LeftGroup);
            entity.HasOne(a => a.RightGroupNavigation).WithMany(g => g.AutoCompleteRightGroupNavigations).HasForeignKey(a => a.RightGroup);
            entity.HasOne(a => a.OperatorNavigation).WithMany(o => o.AutoCompletes).HasForeignKey(a => a.Operator);
        });

        modelBuilder.Entity<Validator>(entity =>
        {
            entity.HasOne(v => v.LeftGroupNavigation).WithMany(g => g.ValidatorLeftGroupNavigations).HasForeignKey(v => v.LeftGroup);
            entity.HasOne(v => v.RightGroupNavigation).WithMany(g => g.ValidatorRightGroupNavigations).HasForeignKey(v => v.RightGroup);
            entity.HasOne(v => v.OperatorNavigation).WithMany(o => o.Validators).HasForeignKey(v => v.Operator);
        });

        modelBuilder.Entity<AutoFill>(entity =>
        {
            // The from and to sections are two keys into one table, and the headings have no
            // inverse collection. ToSectionId and ToHeadingId are also part of AutoFill's
            // composite key, so these relationships share columns with the key.
            entity.HasOne(a => a.FromSection).WithMany(s => s.AutoFillFromSections).HasForeignKey(a => a.FromSectionId);
            entity.HasOne(a => a.ToSection).WithMany(s => s.AutoFillToSections).HasForeignKey(a => a.ToSectionId);
            entity.HasOne(a => a.FromHeading).WithMany().HasForeignKey(a => a.FromHeadingId);
            entity.HasOne(a => a.ToHeading).WithMany().HasForeignKey(a => a.ToHeadingId);
        });

        modelBuilder.Entity<BoardVacancy>(entity =>
        {
            // The added and removed links are two keys into the same table, told apart by their
            // inverse collections.
            entity.HasOne(v => v.Added).WithMany(m => m.BoardVacancyAddeds).HasForeignKey(v => v.AddedId);
            entity.HasOne(v => v.Removed).WithMany(m => m.BoardVacancyRemoveds).HasForeignKey(v => v.RemovedId);
        });

        modelBuilder.Entity<QcLog>(entity =>
        {
            // Two keys into one table, one for whoever created the entry and one for whoever
            // resolved it.
            entity.HasOne(l => l.CreatedBy).WithMany(u => u.QcLogCreatedBies).HasForeignKey(l => l.CreatedById);
            entity.HasOne(l => l.ResolvedBy).WithMany(u => u.QcLogResolvedBies).HasForeignKey(l => l.ResolvedById);
        });

        modelBuilder.Entity<TransactionLog>(entity =>
        {
            // PerformedById and UserId both point at the user side, and the separate inverse
            // collections keep the two links apart.
            entity.HasOne(l => l.PerformedBy).WithMany(u => u.TransactionLogPerformedBies).HasForeignKey(l => l.PerformedById);
            entity.HasOne(l => l.User).WithMany(u => u.TransactionLogUsers).HasForeignKey(l => l.UserId);
        });

        modelBuilder.Entity<WapBudgetSubmission>(entity =>
        {
            // UserId and ProcessorId are two keys into the same table, each with its own
            // collection.
            entity.HasOne(s => s.User).WithMany(u => u.WapBudgetSubmissions).HasForeignKey(s => s.UserId);
            entity.HasOne(s => s.ProcessorUser).WithMany(u => u.WapBudgetSubmissionsProcessor).HasForeignKey(s => s.ProcessorId);
        });

        // Here the key property's name doesn't match what convention derives from the navigation,
        // as with HelpLinkType for HelpLinkTypeNavigation. Without this line, EF would add its own
        // shadow key column and leave HelpLinkType unlinked.
        modelBuilder.Entity<CoposHelpLink>().HasOne(l => l.HelpLinkTypeNavigation).WithMany(t => t.CoposHelpLinks).HasForeignKey(l => l.HelpLinkType);
        modelBuilder.Entity<Group>(entity =>
        {
            entity.HasOne(g => g.ArithmeticOperatorNavigation).WithMany(o => o.Groups).HasForeignKey(g => g.ArithmeticOperator);
            entity.HasOne(g => g.GroupTypeNavigation).WithMany(t => t.Groups).HasForeignKey(g => g.GroupType);
        });
        modelBuilder.Entity<M3InitiativeIndicator>().HasOne(i => i.StrategyTypeNavigation).WithMany(t => t.M3InitiativeIndicators).HasForeignKey(i => i.StrategyType);
        modelBuilder.Entity<M3InitiativeStrategy>().HasOne(s => s.StrategyTypeNavigation).WithMany(t => t.M3InitiativeStrategies).HasForeignKey(s => s.StrategyType);
        modelBuilder.Entity<M3CommunityPartner>().HasOne(p => p.PartnerTypeNavigation).WithMany(t => t.M3CommunityPartners).HasForeignKey(p => p.PartnerType);
        modelBuilder.Entity<Section>().HasOne(s => s.SectionTypeNavigation).WithMany(t => t.Sections).HasForeignKey(s => s.SectionType);
        // The foreign key SubContractorId doesn't match the navigation name AgencySubContractor,
        // which convention would read as AgencySubContractorId.
        modelBuilder.Entity<AgencySubContractorFundingSource>().HasOne(f => f.AgencySubContractor).WithMany(s => s.AgencySubContractorFundingSources).HasForeignKey(f => f.SubContractorId);
        modelBuilder.Entity<AgencySubContractorHic>().HasOne(h => h.AgencySubContractor).WithMany(s => s.AgencySubContractorHics).HasForeignKey(h => h.SubContractorId);
        // LastModifiedUserId is the key for the User navigation, where convention would expect
        // UserId.
        modelBuilder.Entity<M3CommunityDetail>().HasOne(d => d.User).WithMany(u => u.M3CommunityDetails).HasForeignKey(d => d.LastModifiedUserId);
    }
}
