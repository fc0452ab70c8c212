namespace DallaVo.Data {
	/// <summary>
	/// PBSELECT Clause - ARG
	/// </summary>
	internal class PbSelectArgClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectArgClause() { }

		/// <summary>
		/// Type of Argument
		/// </summary>
		public string Type { get; set; }

		/// <summary>
		/// Clause type
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.ARG;
	}

	/// <summary>
	/// PBSELECT Clause - Column
	/// 
	/// (NAME="p.product_id") (DBNAME="PRODUCT_ID") (TYPE=long) (CHECKSUM=3966093) 
	/// (INITIAL="0") (EDIT="STOCK")[_NULL, [BUSINESS_RULE="rule1", C_TAG="3", I_TAG="3"]
	/// 
	/// Component1.rowCount = 33 
	/// p.PRODUCT_ID,p.DESCRIPTION,p.PRICE,P.DELIVERY_DATE,p.COLOR,p.QOH,p.ZZZ,p.SIZE, 
	/// p.PRODUCT_ID as ALIAS_NAME  -- T4_SQLAlias 
	/// A.PRODUCT_ID as B,A.DESCRIPTION as C,A.PRICE as D,A.DELIVERY_DATE as E 
	/// </summary>
	internal class PbSelectColumnClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="clauseType"></param>
		public PbSelectColumnClause(PbSelectClauseType clauseType) {
			// One class serves several column kinds; the type passed in replaces the COLUMN
			// default on the property.
			ClauseType = clauseType;
		}

		/// <summary>
		/// Has handled Delimiter (true when postfix a comma (,) in statement)
		/// </summary>
		public bool HasDelimiter { get; set; }

		/// <summary>
		/// Alias
		/// </summary>
		public string Alias { get; set; }

		/// <summary>
		/// Clause type  => Column
		/// </summary>
		public override PbSelectClauseType ClauseType { get; } = PbSelectClauseType.COLUMN;
	}

	/// <summary>
	/// PBSELECT Clause - DISTINCT
	/// </summary>
	internal class PbSelectDistinctClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectDistinctClause() { }

		/// <summary>
		/// DISTINCT  => DISTINCT
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.DISTINCT;
	}

	/// <summary>
	/// PBSELECT Clause - GROUP
	/// </summary>
	internal class PbSelectGroupClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectGroupClause() { }

		/// <summary>
		///  Group  => ALL
		/// </summary>
		public bool All { get; set; }

		/// <summary>
		/// GROUP  => GROUP
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.GROUP;
	}

	/// <summary>
	/// PBSELECT Clause - HAVING
	/// </summary>
	internal class PbSelectHavingClause : PbSelectWhereClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectHavingClause() { }

		/// <summary>
		/// HAVING => HAVING
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.HAVING;
	}

	/// <summary>
	/// PBSELECT Clause - JOIN
	/// </summary>
	/// <example>
	///  PBSELECT (NAME="LEFT.DEPTNMBR" CT="IDENT") 
	/// (NAME="RIGHT.DEPT_NBR" CT="IDENT") 
	/// (OP="=" CT="OP") 
	/// (OUTER="NONE" CT="OUTER")
	/// </example>
	internal class PbSelectJoinClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectJoinClause() { }

		/// <summary>
		/// Left value
		/// </summary>
		public string Left { get; set; }

		/// <summary>
		/// Right value
		/// </summary>
		public string Right { get; set; }

		/// <summary>
		/// JOIN operator
		/// </summary>
		public string Op { get; set; }

		/// <summary>
		/// Outer direction
		/// </summary>
		public string Outer { get; set; }

		/// <summary>
		/// Outer ID
		/// </summary>
		public short OuterId { get; set; }

		/// <summary>
		/// Clause type  => Join
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.JOIN;
	}

	/// <summary>
	/// PBSELECT Clause - ORDER
	/// </summary>
	internal class PbSelectOrderClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectOrderClause() { }

		/// <summary>
		/// ASC
		/// </summary>
		public bool Asc { get; set; }

		/// <summary>
		/// Clause type => Order
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.ORDER;
	}

	/// <summary>
	/// PBSELECT Clause - TABLE
	/// </summary>
	/// <example>
	///   PBSELECT (TABLE 
	///     (NAME="12_PACKAGES" DBNAME="12_PACKAGES" ALIAS="ps") )
	/// </example>
	internal class PbSelectTableClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectTableClause() { }

		/// <summary>
		/// Alias
		/// </summary>
		public string Alias { get; set; }

		/// <summary>
		/// Clause type => Table
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.TABLE;
	}

	/// <summary>
	/// PBSELECT Clause - VERSION
	/// </summary>
	/// <example>
	///   PBSELECT (VERSION = 5.00)
	/// </example>
	internal class PbSelectVersionClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectVersionClause() : base("VERSION") { }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="version"></param>
		public PbSelectVersionClause(int version) : base("VERSION") {
			// Both constructors pass "VERSION" to the base; the parameterless one leaves Version
			// at 0 until the parser sets it.
			Version = version;
		}

		/// <summary>
		/// Version Value
		/// </summary>
		public int Version { get; set; }

		/// <summary>
		/// Clause type => Version
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.VERSION;
	}

	/// <summary>
	/// PBSELECT Clause - WHERE
	/// </summary>
	/// <example>
	/// PBSELECT VERSION 5.00 (SELECT  
	///   (COLUMN   (NAME="12_PACKAGES.pkgstatus_id" DBNAME="12_PACKAGES.pkgstatus_id" TYPE=long HEADER="Pkgstatus Id" ) )  
	///  (COLUMN (NAME="ps.pkgstatus_id)" TYPE=long))
	///  (TABLE (NAME="12_PACKAGES" DBNAME="12_PACKAGES" ALIAS="ps") )
	///  (WHERE (EXP1 = "ut_warehouse_id") (EXP2 = "2") (EXP1 = "ut_status") (OP = "=") (EXP2 = "2") (EXP1 = "ut_batch_id") (OP = "=") (EXP2 = "1") (LOGIC = "and") (LOGIC = "and"))
	/// ) ARGUMENTS (("ut_warehouse_id", number),("ut_status", number)) 
	/// </example>
	internal class PbSelectWhereClause : PbSelectClause {
		/// <summary>
		/// Constructor
		/// </summary>
		public PbSelectWhereClause() : base("WHERE") { }

		/// <summary>
		/// Exp1
		/// </summary>
		public string Exp1 { get; set; }

		/// <summary>
		/// Operator
		/// </summary>
		public string Op { get; set; }

		/// <summary>
		/// Exp2
		/// </summary>
		public string Exp2 { get; set; }

		/// <summary>
		/// Nest where Clause 
		/// </summary>
		public PbSelectUnionStatement Nest { get; set; }

		/// <summary>
		/// Where logic (and / or)
		/// </summary>
		public PbSelectWhereLogic Logic { get; set; }

		/// <summary>
		/// Clause type => Where
		/// </summary>
		public override PbSelectClauseType ClauseType => PbSelectClauseType.WHERE;
	}
}
