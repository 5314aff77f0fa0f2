namespace TrueSuite.ProfileManagement { public class CProfileManagement {} }
