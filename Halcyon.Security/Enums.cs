/*
 * Defines the enumerations shared by the security code: monitor kinds as combinable bit flags,
 * gender and code lifetime choices, product identifiers carrying display text and XML names, and
 * zero-based field ordinals for the action, role, user, role membership and password reset data
 * repositories. The field enums get their numbers purely from declaration order. The other enums
 * either set their numbers explicitly or count from zero by default.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Halcyon.Security
{
    /// <summary>
    /// Flags lets callers OR members together: FileMonitor | SvcMonitor is 64 + 1024 = 1088. The
    /// long base type leaves room for bits above 31.
    /// </summary>
    [Flags()]
    public enum MonitorType : long
    {
        EvtLogMonitorApp    = 1 << 0,
        EvtLogMonitorSec    = 1 << 1,
        EvtLogMonitorSys    = 1 << 2,
        EvtLogMonitorDirSvc = 1 << 3,
        EvtLogMonitorDNSServ= 1 << 4,
        EvtLogMonitorFileRep= 1 << 5,
        FileMonitor         = 1 << 6,
        LogfileMonitor      = 1 << 7,
        WMIMonitor          = 1 << 8,
        PerfMonitor         = 1 << 9,
        SvcMonitor          = 1 << 10,
        TCPMonitorFTP       = 1 << 11,
        TCPMonitorGeneric   = 1 << 12,
        TCPMonitorHTTP      = 1 << 13,
        TCPMonitorNNTP      = 1 << 14,
        TCPMonitorPing      = 1 << 15,
        TCPMonitorPOP3      = 1 << 16,
        TCPMonitorSMTP      = 1 << 17,
        TCPMonitorTelnet    = 1 << 18,
        ULogFileMonitor     = 1 << 19,
        UPerfMonitor        = 1 << 20,
        UProcessMonitor     = 1 << 21,
        USystemMonitor      = 1 << 22,
        UPingMonitor        = 1 << 23,
        UFileMonitor        = 1 << 24,
        ULVMonitor          = 1 << 25,
        LLVMonitor          = 1 << 26,
        UErrptMonitor       = 1 << 27,
        UScriptMonitor      = 1 << 28,
        USubSysMonitor      = 1 << 29,
        WebAppMonitor       = 1 << 30,
        /// <summary>
        /// The cast to long comes before the shift. As an int, 1 &lt;&lt; 31 is int.MinValue, which
        /// widens to a long with bits 31 through 63 all set. Written as (long)1 &lt;&lt; 31, it is
        /// 2147483648, with bit 31 alone.
        /// </summary>
        RptMonitor          = (long)1 << 31
    }


    /// <summary>
    /// Numbering starts at 1, so default(Gender), which is 0, matches no named member.
    /// </summary>
    public enum Gender : short
    {
        /// <summary>
        /// Only Female and Male carry a Display attribute naming a localized resource; NotSpecified
        /// and Unknown have none.
        /// </summary>
        [Display(ResourceType = typeof(Strings.Security.User), Name="Female")]
        Female = 1,
        [Display(ResourceType = typeof(Strings.Security.User), Name="Male")]
        Male = 2,
        NotSpecified = 3,
        Unknown = 4
    }

    /// <summary>
    /// Members take the default values 0, 1 and 2, so Temporary is also the value of an
    /// uninitialised CodeType.
    /// </summary>
    public enum CodeType
    {
        Temporary,
        Periodical,
        Permanent
    }

    /// <summary>
    /// Description supplies readable text and XmlEnum the serialized name, so IBMi is written to
    /// XML as ptIBMi rather than IBMi. Members from AIX onward have no Description.
    /// </summary>
    public enum ProductType : short
    {
        [Description("Central Configuration Manager")]
        [XmlEnum("ptCCM")]
        CCM = 0,

        [Description("ECSend")]
        [XmlEnum("ptECSend")]
        ECSend = 1,

        [Description("Enterprise Console")]
        [XmlEnum("ptEntConsole")]
        EntConsole = 2,

        [Description("Power/System i")]
        [XmlEnum("ptIBMi")]
        IBMi = 3,

        [Description("Instant Alert")]
        [XmlEnum("ptInstantAlert")]
        InstantAlert = 4,

        [Description("Network Server Suite")]
        [XmlEnum("ptNSS")]
        NSS = 5,

        [Description("Performance Analyzer")]
        [XmlEnum("ptPerfAnalyzer")]
        PerfAnalyzer = 6,

        [Description("Sales System")]
        [XmlEnum("ptSalesSystem")]
        SalesSystem = 7,

        [Description("Snapshot")]
        [XmlEnum("ptSnapshot")]
        Snapshot = 8,

        [Description("SNMP Manager")]
        [XmlEnum("ptSNMPManager")]
        SNMPManager = 9,

        [Description("SNMP Traps")]
        [XmlEnum("ptSNMPTrap")]
        SNMPTrap = 10,

        [Description("Software Packager")]
        [XmlEnum("ptSWarePackager")]
        SWarePackager = 11,

        [Description("Syslog Monitor")]
        [XmlEnum("ptSyslog")]
        Syslog = 12,

        /// <summary>
        /// Unknown sits at 13 among real products. Because every value is set explicitly, adding
        /// members elsewhere shifts no existing number.
        /// </summary>
        [Description("Unknown")]
        [XmlEnum("ptUnknown")]
        Unknown = 13,

        [Description("AIX® Server Manager")]
        [XmlEnum("ptASM")]
        ASM = 14,

        [Description("Linux Server Manager")]
        [XmlEnum("ptLSM")]
        LSM = 15,

        [Description("UNIX® Server Manager")]
        [XmlEnum("ptUSM")]
        USM = 16,

        [Description("Windows Server Manager")]
        [XmlEnum("ptWSM")]
        WSM = 17,

        [Description("Task Supervisor")]
        [XmlEnum("ptTaskSupervisor")]
        TaskSupervisor = 18,

        [Description("Advanced Reporting Suite")]
        [XmlEnum("ptARS")]
        ARS = 19,

        [Description("MQ Manager")]
        [XmlEnum("ptMQManager")]
        MQManager = 20,

        [XmlEnum("ptAIX")]
        AIX = 21,

        [XmlEnum("ptLinux")]
        Linux = 22,

        [XmlEnum("ptPacketPort")]
        PacketPort = 23,

        [XmlEnum("ptTaskManager")]
        TaskManager = 24,

        [XmlEnum("ptWebstation")]
        Webstation = 25,

        [XmlEnum("ptWebstationReader")]
        WebstationReader = 26,

        [XmlEnum("ptWebstationFull")]
        WebstationFull = 27,

        [XmlEnum("ptWebstationLite")]
        WebstationLite = 28,

        [XmlEnum("ptWebstationBasic")]
        WebstationBasic = 29,

        [XmlEnum("ptWebstationWeb")]
        WebstationWeb = 30,

        [XmlEnum("ptVisionDCS")]
        VisionDCS = 31,

        [XmlEnum("ptVisionPOS")]
        VisionPOS = 32,

        [XmlEnum("ptDataBridge")]
        DataBridge = 33
    }

    #region Enums
    /// <summary>
    /// Members count from 0 in declaration order, ActionId 0 to Description 5, so reordering them
    /// changes the ordinals of the moved members.
    /// </summary>
    public enum ActionFields
    {
        ActionId,
        ApplicationId,
        ActionGroup,
        ActionCategory,
        ActionType,
        Description
    }

    public enum ActionsInRolesFields
    {
        ApplicationId,
        ActionId,
        RoleId
    }

    /// <summary>
    /// Enumerator of position ordinals for fields contained within Roles data repository.
    /// </summary>
    public enum RoleFields
    {
        RoleId,
        ApplicationId,
        Name,
        Description,
        IsDefault,
        /// <summary>
        /// RowCount and RowNumber follow the role columns as ordinals 5 and 6.
        /// </summary>
        RowCount,
        RowNumber
    }

    /// <summary>
    /// Ordinals run from RequestId 0 through CreateDate 3.
    /// </summary>
    public enum PasswordResetRequestFields
    {
        RequestId,
        UserId,
        ApplicationId,
        CreateDate
    }

    /// <summary>
    /// Enumerator of position ordinals for fields contained within Users data repository.
    /// </summary>
    public enum UserFields
    {
        UserId,
        ApplicationId,
        UserName,
        Password,
        FirstName,
        LastName,
        Gender,
        Email,
        IsApproved,
        IsLockedOut,
        CreateDate,
        LastLoginDate,
        LastLockoutDate,
        FailedPasswordAttemptCount,
        FailedPasswordAttemptWindowStart,
        FailedPasswordAnswerAttemptCount,
        FailedPasswordAnswerAttemptWindowStart,
        PasswordExpiryDate,
        Preferences,
        /// <summary>
        /// RowCount takes ordinal 19 and RowNumber 20, directly after Preferences at 18.
        /// </summary>
        RowCount,
        RowNumber
    }


    /// <summary>
    /// Enumerator of position ordinals for fields contained within UsersInRoles data repository.
    /// </summary>
    public enum UsersInRolesFields
    {
        /// <summary>
        /// The order here is ApplicationId, RoleId, UserId, so ordinal 1 means RoleId. In
        /// ActionsInRolesFields, ordinal 1 is ActionId and RoleId is 2.
        /// </summary>
        ApplicationId,
        RoleId,
        UserId
    }
    #endregion
}
