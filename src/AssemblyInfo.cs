using System.Reflection;
using System.Runtime.InteropServices;

// Información general sobre un ensamblado se controla mediante el siguiente 
// conjunto de atributos. Cambie estos atributos para modificar la información
// asociada con un ensamblado.

// Revisar los valores de los atributos del ensamblado

[assembly: AssemblyTitle("KNmNovRlBD")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("BriveZo")]
[assembly: AssemblyProduct("KNmNovRlBD")]
[assembly: AssemblyCopyright("Copyright BriveZo © 2010")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Si establece que ComVisible es false, los tipos de este ensamblado no estarán visibles 
// para los componentes COM.  Si necesita obtener acceso a un tipo en este ensamblado desde 
// COM, establezca el atributo ComVisible en true en este tipo.

[assembly: ComVisible(true)]

// Si este proyecto se expone a COM, el siguiente GUID corresponderá a 
// id. de biblioteca de tipos

[assembly: Guid("37C2B7FD-7D47-4B54-B55E-57FD5772E9BC")]

// La información de versión de un ensamblado consta de los cuatro valores siguientes:
//
//      Versión principal
//      Versión secundaria 
//      Número de versión
//      Revisión
//
// Puede especificar todos los valores o establecer como predeterminados los números de compilación y de revisión 
// mediante el carácter '*', como se muestra a continuación:
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
