using System.Collections.Generic;
using System.Data.Common;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SqlServer PbLINQ 쿼리식 구문 분석기 클래스.
    /// PbLINQ 쿼리식에서 ADO.NET 데이터 명령에 이용하기 위한 구문으로 분석합니다.
    /// </summary>
    class SqlServerPbCrudSqlSyntaxParser : PbCrudSqlSyntaxParser
    {
        /// <summary>
        /// SqlServer PbLINQ 쿼리식 구문 분석기 클래스의 새 인스턴스를 초기화 합니다.
        /// </summary>
        /// <param name="helper">SQL 구문을 생성하는데 필요한 기능을 제공하는 도우미 객체.</param>
        /// <param name="typeMapper">데이터베이스 밴더에서 사용하는 타입을 .NET과 매핑하는 객체.</param>
        /// <param name="contextOptions">PbLINQ 컨텍스트 옵션.</param>
        public SqlServerPbCrudSqlSyntaxParser(ISqlGenerationHelper helper, ITypeMapper typeMapper, IDataContextOptions contextOptions)
            : base(helper, typeMapper, contextOptions)
        {
        }

        /// <summary>
        /// 데이터 벤더에서 지원하는 함수 목록을 반환 합니다.
        /// </summary>
        /// <returns>전체 함수 목록.</returns>
        protected override IList<string> GetFunctionList()
        {
            // The functions supported by every vendor come from the base class, and SQL Server
            // entries are added to that same list.
            IList<string> functions = base.GetFunctionList();

            // The base list must be writable: on a read-only IList, Add throws
            // NotSupportedException. Add does not check for an existing entry.
            functions.Add("substring");

            // The returned list holds the base functions plus substring.
            return functions;
        }

    }
}
