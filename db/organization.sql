/* Организация по умолчанию: только в fenrono.fbk. В empty.fbk (импорт из ttk.mdb)
   организации приходят из старой базы. */
INSERT INTO ORGANIZATION (ID, NAME, OBJECTNAME, ADDRES1, ADDRES2, PHONE, INN, NAME1, FAMILY1, FATHER1, JOBTITLE1,
  NAME2, FAMILY2, FATHER2, JOBTITLE2, NAME3, FAMILY3, FATHER3, JOBTITLE3, ISDEFAULT, BRANCH, NAME4, FAMILY4, FATHER4, JOBTITLE4, BANKCARD)
VALUES (1, 'Моя организация', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', 1, '', '', '', '', 'Ответственный за оформление ТТК', 0);
ALTER SEQUENCE GEN_ORGANIZATION_ID RESTART WITH 1;
COMMIT;
